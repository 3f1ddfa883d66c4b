using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The newsletter form in the game scene (MailChimp): it checks the address, subscribes through the
/// mailing-list stand-in and shows its answer.
/// </summary>
public class NewsletterTests : IClassFixture<MailingListService>
{
	const string ServiceHost = "us3.api.mailchimp.com";
	const string Confirmation = "Please check your email to confirm your subscription.";
	readonly MailingListService service;
	
	public NewsletterTests(MailingListService service)
	{
		this.service = service;
	}
	
	/// <summary>
	/// The game scene up, with the service's host mapped to the stand-in so no run reaches the real one.
	/// </summary>
	void StartForm()
	{
		TestHost.Start();
		Engine.WebHosts[ServiceHost] = service.BaseUrl;
		TestHost.Run("tick 10");
	}
	
	static void Fill(string email)
	{
		TestHost.Run("type FirstName Ann", "type LastName Lee", "type Email " + email);
	}
	
	static string Feedback { get { return Engine.Find("FeedbackLBL").GetComponent<UILabel>().text; } }
	static UIButton Submit { get { return Engine.Find("SubmitEmail").GetComponent<UIButton>(); } }
	static string Value(string input) { return Engine.Find(input).GetComponent<UIInput>().value; }
	// A top-level domain of four letters is as valid as one of three.
	static string NewAddress() { return "ann" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.info"; }
	
	[Fact]
	public void NewAddressIsSubscribedAndTheFormClears()
	{
		StartForm();
		Fill(NewAddress());
		
		// The tap itself, before the frame in which the answer arrives.
		Assert.True(UICamera.Click(Engine.Find("SubmitEmail")));
		Assert.Equal("Sending…", Feedback);
		Assert.False(Submit.isEnabled);
		TestHost.Run("wait 1");
		
		Assert.True(TestHost.Logged("<MCAPI type=\"boolean\">true</MCAPI>"));
		Assert.Equal(Confirmation, Feedback);
		Assert.True(Submit.isEnabled);
		Assert.Equal(new[]{"", "", ""}, new[]{Value("FirstName"), Value("LastName"), Value("Email")});
	}
	
	[Fact]
	public void SameAddressAgainShowsTheServiceErrorCutBeforeItsLink()
	{
		StartForm();
		string email = NewAddress();
		Fill(email);
		TestHost.Run("click SubmitEmail", "wait 1");
		Assert.Equal(Confirmation, Feedback);
		
		Fill(email);
		TestHost.Run("click SubmitEmail", "wait 1");
		
		Assert.True(TestHost.Logged("is already subscribed to list Kindergarten Newsletter. &lt;a href="));
		Assert.Equal(email + " is already subscribed to list Kindergarten Newsletter.", Feedback);
		Assert.True(Submit.isEnabled);
		Assert.Equal("", Value("Email"));
	}
	
	[Fact]
	public void ServiceOutOfReachKeepsTheEntriesAndSaysSo()
	{
		StartForm();
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		Engine.WebHosts[ServiceHost] = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		string email = NewAddress();
		Fill(email);
		TestHost.Run("click SubmitEmail", "wait 2");
		
		Assert.Equal("Could not reach the newsletter. Please try again.", Feedback);
		Assert.True(Submit.isEnabled);
		Assert.Equal(email, Value("Email"));
	}
	
	[Theory]
	[InlineData("ann.example.com")]
	[InlineData("ann lee@example.com")]
	[InlineData("ann@example")]
	[InlineData("ann@example..com")]
	[InlineData("ann@example.c")]
	public void BadAddressIsRefusedAndNothingIsSent(string email)
	{
		StartForm();
		Fill(email);
		TestHost.Run("click SubmitEmail", "wait 1");
		
		Assert.Equal("Invalid email address.", Feedback);
		Assert.True(Submit.isEnabled);
		Assert.Equal(email, Value("Email"));
		Assert.False(TestHost.Logged("MCAPI"));
	}
}

/// <summary>
/// The mailing-list stand-in for the tests: the one GAME_WEB_HOSTS maps the service's host to (as
/// .ci/run sets it), otherwise stubs/MailingList, built and started here on a free port.
/// </summary>
public sealed class MailingListService : IDisposable
{
	public readonly string BaseUrl;
	readonly Process process;
	
	public MailingListService()
	{
		foreach(string pair in (Environment.GetEnvironmentVariable("GAME_WEB_HOSTS") ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries))
		{
			string[] parts = pair.Split('=', 2);
			if(parts.Length == 2 && parts[0].Trim().Equals("us3.api.mailchimp.com", StringComparison.OrdinalIgnoreCase))
				BaseUrl = parts[1].Trim();
		}
		if(BaseUrl != null) return;
		
		// tests/Game.Tests/bin/<Configuration>/net10.0/ -> the repository root; the stand-in is built
		// here (dotnet test builds only the test project and what it references).
		DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
		string configuration = dir.Parent.Name;
		while(dir != null && !File.Exists(Path.Combine(dir.FullName, "Game.slnx")))
			dir = dir.Parent;
		string project = Path.Combine(dir?.FullName ?? ".", "stubs", "MailingList");
		string dotnet = Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet";
		ProcessStartInfo build = new ProcessStartInfo(dotnet, "build \"" + project + "\" -c " + configuration + " -v q -nologo -nodeReuse:false -p:UseSharedCompilation=false");
		build.RedirectStandardOutput = true;
		build.UseShellExecute = false;
		using(Process building = Process.Start(build))
		{
			string output = building.StandardOutput.ReadToEnd();
			building.WaitForExit();
			if(building.ExitCode != 0)
				throw new InvalidOperationException("the mailing-list stand-in did not build:\n" + output);
		}
		string dll = Path.Combine(project, "bin", configuration, "net10.0", "MailingList.dll");
		
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		
		ProcessStartInfo start = new ProcessStartInfo(dotnet);
		start.ArgumentList.Add(dll);
		start.ArgumentList.Add(port.ToString());
		start.RedirectStandardOutput = true;
		start.UseShellExecute = false;
		ManualResetEventSlim listening = new ManualResetEventSlim();
		process = Process.Start(start);
		process.OutputDataReceived += (sender, e) => { if(e.Data != null && e.Data.Contains("listening")) listening.Set(); };
		process.BeginOutputReadLine();
		if(!listening.Wait(TimeSpan.FromSeconds(20)))
		{
			Dispose();
			throw new InvalidOperationException("the mailing-list stand-in did not start on port " + port);
		}
		BaseUrl = "http://127.0.0.1:" + port;
	}
	
	public void Dispose()
	{
		if(process == null) return;
		if(!process.HasExited)
		{
			process.Kill();
			process.WaitForExit();
		}
		process.Dispose();
	}
}
