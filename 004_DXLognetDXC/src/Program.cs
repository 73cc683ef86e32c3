using System;
using System.Threading;
using System.Windows.Forms;

namespace DXLog.net.DXC
{
    public static class Program
    {
        [STAThread]
        private static void Main()
        {
            // The name is set first so that fatal log entries from this thread can name it.
            Thread.CurrentThread.Name = "Main UI Thread";
            ErrorLogger.ErrorLog.Initialize(log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType));
            ErrorLogger.ErrorLog.Info("DX cluster client started");

            // UI thread exceptions and non-UI thread exceptions are logged before the program ends.
            Application.ThreadException += OnThreadException;
            AppDomain.CurrentDomain.UnhandledException += OnApplicationException;
            AppDomain.CurrentDomain.ProcessExit += OnApplicationExit;

            // These calls must come before any window is created.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FrmMain());
        }

        private static void OnApplicationException(object sender, UnhandledExceptionEventArgs e)
        {
            ErrorLogger.ErrorLog.Fatal("Application Exception in Thread " + (Thread.CurrentThread.Name == null ? "<unknown>" : Thread.CurrentThread.Name), (Exception)e.ExceptionObject);
            Shutdown();
        }

        private static void OnThreadException(object sender, ThreadExceptionEventArgs e)
        {
            ErrorLogger.ErrorLog.Fatal("Thread Exception in Thread " + (Thread.CurrentThread.Name == null ? "<unknown>" : Thread.CurrentThread.Name), e.Exception);
            Shutdown();
        }

        private static void OnApplicationExit(object sender, EventArgs e)
        {
            ErrorLogger.ErrorLog.Info("DX cluster client exited normally");
        }

        private static void Shutdown()
        {
            MessageBox.Show("The DX cluster client has encountered an error and needs to shut down.\nInformation about the error has been written to DXLog-debug.log.", "DXLog.net DX cluster client Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

            // Use this instead of Application.Exit() to ensure all worker threads are ended.
            Environment.Exit(0);
        }
    }
}
