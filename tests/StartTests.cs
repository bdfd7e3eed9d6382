/*
 * Checks that the StartupUri named in App.xaml, read from the test output folder, matches an entry
 * in the built program's g.resources.
 */
namespace UnstallGaltarexService.Tests
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Resources;
    using System.Xml.Linq;
    using Xunit;

    public class StartTests
    {
        /// <summary>
        /// WPF looks the StartupUri up at the root of the program's resources, as lower-case .baml.
        /// </summary>
        [Fact]
        public void StartupUriNamesAPageOfTheBuiltProgram()
        {
            string dir = AppContext.BaseDirectory;
            // Fails the test with an exception if App.xaml is missing or its root has no
            // StartupUri attribute.
            string startupUri = XDocument.Load(Path.Combine(dir, "App.xaml")).Root.Attribute("StartupUri").Value;
            Assembly program = Assembly.LoadFile(Path.Combine(dir, "UnstallGaltarexService.exe"));
            List<string> pages = new List<string>();
            // Every key in g.resources is collected unchanged.
            using (ResourceReader reader = new ResourceReader(program.GetManifestResourceStream("UnstallGaltarexService.g.resources")))
            {
                foreach (DictionaryEntry entry in reader)
                {
                    pages.Add((string)entry.Key);
                }
            }
            // For example, a StartupUri of Views/Main.xaml must appear as views/main.baml.
            Assert.Contains(Path.ChangeExtension(startupUri, ".baml").ToLowerInvariant(), pages);
        }
    }
}
