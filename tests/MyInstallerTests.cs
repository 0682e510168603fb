/*
 * Runs installutil under mono on InstallComponent.dll against a fresh temp folder whose path is
 * stored as the "Path" value of the StudyMfkx registry key, checking that install launches a
 * script there and uninstall removes the folder.
 */
using System;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using System.Diagnostics;
using Xunit;

namespace InstallComponent
{
	/// <summary>
	/// 经 installutil 运行 MyInstaller，如同安装程序。
	/// </summary>
	public class MyInstallerTests : IDisposable
	{
		/// <summary>
		/// The trailing separator lets tests build file paths by plain concatenation.
		/// </summary>
		private string dir=Path.Combine(Path.GetTempPath(),Guid.NewGuid().ToString())+Path.DirectorySeparatorChar;

		public MyInstallerTests()
		{
			Directory.CreateDirectory(dir);
			using(RegistryKey key=Registry.ClassesRoot.CreateSubKey("StudyMfkx"))
			{
				key.SetValue("Path",dir);
			}
		}
		public void Dispose()
		{
			Registry.ClassesRoot.DeleteSubKeyTree("StudyMfkx",false);
			if(Directory.Exists(dir))
				Directory.Delete(dir,true);
		}
		private void Run(string args)
		{
			// args is joined directly to the DLL name, so non-empty args must end with a space, as
			// "/u " does.
			ProcessStartInfo info=new ProcessStartInfo("mono","/usr/lib/mono/4.5/installutil.exe "+args+"InstallComponent.dll");
			info.UseShellExecute=false;
			info.WorkingDirectory=AppDomain.CurrentDomain.BaseDirectory;
			Process.Start(info).WaitForExit();
		}
		[Fact]
		public void AfterInstallStartsScript()
		{
			string script=dir+"控件注册.bat";
			// The script creates its own path plus ".mark", proving it ran.
			File.WriteAllText(script,"#!/bin/sh\ntouch \"$0.mark\"\n");
			Process.Start("chmod","+x "+script).WaitForExit();
			Run("");
			// Polls up to 50 × 100 ms = 5 s, since the script may finish after installutil exits.
			for(int i=0;i<50 && !File.Exists(script+".mark");i++)
				Thread.Sleep(100);
			Assert.True(File.Exists(script+".mark"));
		}
		[Fact]
		public void AfterUninstallDeletesFolder()
		{
			Directory.CreateDirectory(dir+"sub");
			File.WriteAllText(dir+"a.txt","a");
			File.WriteAllText(dir+"sub/b.txt","b");
			Run("/u ");
			Assert.False(Directory.Exists(dir));
		}
	}
}
