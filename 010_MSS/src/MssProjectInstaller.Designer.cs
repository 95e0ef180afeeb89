namespace MSS
{
    partial class MssProjectInstaller
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            MssProcessInstaller = new System.ServiceProcess.ServiceProcessInstaller();
            MssServiceInstaller = new System.ServiceProcess.ServiceInstaller();
            //
            // MssProcessInstaller
            //
            MssProcessInstaller.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
            MssProcessInstaller.Password = null;
            MssProcessInstaller.Username = null;
            //
            // MssServiceInstaller
            //
            MssServiceInstaller.ServiceName = "Cylerio Media Server";
            MssServiceInstaller.AfterInstall += new System.Configuration.Install.InstallEventHandler(MssServiceInstaller_AfterInstall);
            //
            // MssProjectInstaller
            //
            Installers.AddRange(new System.Configuration.Install.Installer[] { MssProcessInstaller, MssServiceInstaller });

        }

        #endregion

        private System.ServiceProcess.ServiceProcessInstaller MssProcessInstaller;
        private System.ServiceProcess.ServiceInstaller MssServiceInstaller;
    }
}
