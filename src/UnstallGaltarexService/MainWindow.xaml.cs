/*
 * Removes the Windows service named by MysqlServiceName and then closes the window. When the
 * service is installed, the uninstall stops it first and then deletes it with the sc command,
 * which runs in a hidden cmd process. ServiceIsInstalled scans every registered service, and
 * StopMysqlService repeats that check before it stops the service. Every failure along the way is
 * swallowed, so the window closes whether or not the service was removed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using System.ServiceProcess;

namespace UnstallGaltarexService
{ 
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {


        /// <summary>
        /// This name drives the installation check, the stop and the sc delete argument. It is
        /// added to the command line without quotes, so it must contain no spaces.
        /// </summary>
        string MysqlServiceName = "GaltaRex-MySQL";
        public MainWindow()
        {
            InitializeComponent();
            Initialize();
        }

 
        #region 初始化

        /// <summary>
        /// Runs from the constructor, so the whole uninstall finishes before the window is ever
        /// shown; the close is queued until the start has shown the window, as a window closed
        /// in its constructor cannot be shown, and closing it ends the app.
        /// </summary>
        private void Initialize() 
        {
            this.UnstallMysqlService();
            this.Dispatcher.BeginInvoke(new Action(this.Close));
        }

        #endregion

        #region 卸载服务

        /// <summary>
        /// 卸载服务
        /// </summary>
        public void UnstallMysqlService()
        {

            try
            {
                if (ServiceIsInstalled(MysqlServiceName))
                {
                    // The stop result is ignored, so the delete is still tried when the service
                    // did not reach Stopped.
                    this.StopMysqlService();


                    string cmd = "sc delete " + MysqlServiceName;
                    // This waits at most one second for sc to finish, and neither its output nor
                    // its exit code is checked.
                    MainWindow.CmdExecute(cmd, 1);
                  
                }

            }
            catch (Exception)
            {

            }

        }
        #endregion


        /// <summary>
        /// cmd命令
        /// </summary>
        /// <param name="command">命令</param>
        /// <param name="seconds">等待命令执行完的时间（单位：秒），若设为0，则无限等待</param>
        public static string CmdExecute(string command, int seconds)
        {
            string output = ""; //输出字符串
            // A null or empty command starts no process and returns the empty output.
            if (command != null && !command.Equals(""))
            {
                Process process = new Process();//创建进程对象
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.FileName = "cmd.exe";//设定需要执行的命令
                // /C makes cmd exit once the command ends, which lets WaitForExit return before
                // its timeout.
                startInfo.Arguments = "/C " + command;//“/C”表示执行完命令后马上退出
                startInfo.UseShellExecute = false;//不使用系统外壳程序启动
                startInfo.RedirectStandardInput = false;//不重定向输入
                startInfo.RedirectStandardOutput = true; //重定向输出
                startInfo.CreateNoWindow = true;//不创建窗口
                process.StartInfo = startInfo;
                try
                {
                    if (process.Start())//开始进程
                    {
                        // With 0 the wait has no limit; 1 waits 1000 ms. A process still running
                        // after the timeout is not killed, because Close only releases the handle.
                        if (seconds == 0)
                        {
                            process.WaitForExit();//这里无限等待进程结束
                        }
                        else
                        {
                            process.WaitForExit(seconds * 1000); //等待进程结束，等待时间为指定的秒数
                        }
                        process.Close();
                    }
                }
                catch
                {
                }
                finally
                {
                    if (process != null)
                        process.Close();
                }
            }
            return output;
        }


        /// <summary>
        /// 判断windows系统服务是否存在
        /// </summary>
        /// <param name="serviceName"></param>
        /// <returns></returns>
        public bool ServiceIsInstalled(string serviceName)
        {
            bool b = false;
            try
            {
                // Comparison ignores case and surrounding spaces, so "GaltaRex-MySQL " matches
                // "galtarex-mysql".
                serviceName = serviceName.ToLower().Trim();
                // The loop keeps scanning after a match and disposes each controller it returns.
                foreach (ServiceController s in ServiceController.GetServices())
                {
                    if (s.ServiceName.ToLower().Trim() == serviceName)
                    {
                        b = true;
                    }
                    s.Dispose();
                }
                return b;
            }
            catch
            {
                // If the service list cannot be read, the service is reported as not installed,
                // and the uninstall then skips both the stop and the delete.
                return false;
            }

        }


        /// <summary>
        /// 停止启动 本服务
        /// </summary>
        public bool StopMysqlService()
        {
            try
            {
                if (this.ServiceIsInstalled(MysqlServiceName))
                {
                    using (ServiceController s = new ServiceController(MysqlServiceName))
                    {
                        // Only Running leads to Stop. States such as Paused or StartPending go
                        // straight to the Stopped check and give false.
                        if (s.Status.ToString() == "Running")
                        {
                            s.Stop();
                            // If the service has not stopped after 10 seconds, this throws a
                            // timeout exception, which the catch below turns into false.
                            s.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, 10));
                            // Refresh makes Status read the current state rather than the value
                            // cached before Stop.
                            s.Refresh();
                        }
                        if (s.Status.ToString() == "Stopped")
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }

                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }



    }
}
