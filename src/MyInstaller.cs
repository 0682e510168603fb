/*
 * An installer that the install tooling runs because of the RunInstaller attribute. After install
 * it reads the Path value under the StudyMfkx key in HKEY_CLASSES_ROOT and starts a batch file in
 * that folder. After uninstall it reads the same value and deletes that folder with everything in
 * it. If the key is missing, both handlers do nothing.
 */
using System;
using System.IO;
using System.ComponentModel;
using Microsoft.Win32;
using System.Diagnostics;
using System.Configuration.Install;

namespace InstallComponent
{
	/// <summary>
	/// MyInstaller 的摘要说明。
	/// </summary>
	[RunInstaller(true)]
	public class MyInstaller : System.Configuration.Install.Installer
	{
		private System.ComponentModel.IContainer components = null;

		public MyInstaller()
		{
			// 该调用是设计器所必需的
			InitializeComponent();

			// These handlers run only after the base installer has finished its own install or
			// uninstall steps.
			this.AfterInstall += new InstallEventHandler (MyInstaller_AfterInstall);
			this.AfterUninstall+=new InstallEventHandler (MyInstaller_AfterUninstall);
		}
		protected void MyInstaller_AfterInstall(Object sender, InstallEventArgs e)
		{
			RegistryKey mkey=Registry.ClassesRoot.OpenSubKey ("StudyMfkx",true);
			if(mkey!=null)
			{
				string FilePath= mkey.GetValue("Path").ToString();
				mkey.Close();
				// The file name is appended directly, so the stored path must end with a
				// separator: "C:\App\" gives "C:\App\控件注册.bat".
				FilePath+="控件注册.bat";
				Process.Start (FilePath);
			}
		}
		protected void MyInstaller_AfterUninstall(Object sender, InstallEventArgs e)
		{
			RegistryKey mKey=Registry.ClassesRoot.OpenSubKey ("StudyMfkx",true);
			if(mKey!=null)
			{
				string dir= mKey.GetValue("Path").ToString();
				mKey.Close();
				DeleteFolder(dir);
			}
		}
		protected void DeleteFolder(string dir)
		{
			if (Directory.Exists(dir)) //如果存在这个文件夹删除之 
			{ 
				// Files are deleted one at a time, and each failure is ignored. Any entry that is
				// not a file is treated as a folder and cleared by recursion.
				foreach(string d in Directory.GetFileSystemEntries(dir))
				{
					if(File.Exists(d))
					{
						try
						{
							File.Delete(d); //直接删除其中的文件
						}
						catch
						{
						}
					}
					else
						DeleteFolder(d); //递归删除子文件夹
				}
				try
				{
					// The recursive delete removes anything the loop left behind. If it fails, the
					// error is swallowed and the folder may remain.
					Directory.Delete(dir,true); //删除已空文件夹
				}
				catch
				{}
			}
		}
		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region 设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
