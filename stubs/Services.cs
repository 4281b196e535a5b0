// Stand-ins for the ad and web services (Calnenia's ad manager and web view, RevMob, AppC):
// each prints what it was asked and reaches no network.
using System;
using System.Collections.Generic;
using UnityEngine;

public class CalneniaAdManager : MonoBehaviour
{
	public virtual void Hide() => Console.WriteLine("CalneniaAdManager.Hide");
}

public class CalneniaWebView : MonoBehaviour
{
	public virtual void ShowAppList() => Console.WriteLine("CalneniaWebView.ShowAppList");
}

public class RevMob
{
	public static RevMob Start(Dictionary<string, string> appIds, string gameObjectName)
	{
		Console.WriteLine("RevMob.Start " + gameObjectName);
		return new RevMob();
	}

	public virtual void OpenAdLink() => Console.WriteLine("RevMob.OpenAdLink");
}

public static class AppC
{
	public static void Initialize() => Console.WriteLine("AppC.Initialize");
}
