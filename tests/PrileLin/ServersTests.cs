/*
 * Runs two of Form1's private timer jobs, the newsletter tick and the push thread, against the
 * servers object whose Host and TlsHost go into InfoletNews.Options, then reads the mail and
 * package files those servers write into their Folder. Run builds a Form1 without its constructor,
 * so a job touches only the settings and the database. Each test sets the server address in the
 * options before running the job. The "InfoletNews settings" collection keeps xUnit from running
 * these tests alongside others that change the same settings.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using BribeNia;
using PrileLin;
using Xunit;
using Agent = BribeNia.Agent;

namespace Tests
{
	// The tray program's newsletter and push timers against the stand-in servers.
	[Collection("InfoletNews settings")]
	public class ServersTests : IDisposable
	{
		StandInServers servers = new StandInServers();

		public void Dispose()
		{
			servers.Dispose();
		}

		// Runs one of Form1's timer jobs; they use only the settings and the database, not the form.
		static void Run(string method, params object[] args)
		{
			// GetUninitializedObject skips every constructor, so no window, tray icon or timer
			// exists; any form field the job read would hold its default value.
			Form1 form = (Form1)FormatterServices.GetUninitializedObject(typeof(Form1));
			// The half-built form is never disposed, and suppressing its finalizer keeps the
			// finalizer thread from ever running cleanup on it.
			GC.SuppressFinalize(form);
			typeof(Form1).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
		}

		[Fact]
		public void NewsletterTimerMailsDueAgentOnce()
		{
			InfoletNews.Options.NewsletterServer = servers.Host;
			Agent agent = NewsletterTests.LetterAgent("Daily", DateTime.Now.AddDays(-2), DateTime.Now.AddMinutes(-5), "a@news.example", "b@news.example");
			agent.Newsletter = true;
			agent.NewsletterTypeMultiple = true;
			agent.NewsletterStart = DateTime.Today;
			DateTime before = DateTime.Now.AddSeconds(-1);
			Run("timerNewsletter_Tick", null, EventArgs.Empty);
			// A second tick right after the first must send nothing; with Assert.Single this shows
			// the first send marked the agent as sent.
			Run("timerNewsletter_Tick", null, EventArgs.Empty);
			string[] mails = Directory.GetFiles(servers.Folder, "mail-*.eml");
			Assert.Single(mails);
			string mail = File.ReadAllText(mails[0]);
			Assert.Contains("To: a@news.example, b@news.example\r\nSubject: Daily - ", mail);
			Assert.Contains("\r\nDaily new\r\nhttp://new.example/\r\n", mail);
			Assert.DoesNotContain("Daily old", mail);
			Assert.True(agent.NewsletterLastSent >= before);
			// The newsletter is switched off and saved, so later tests on the same settings do not
			// mail this agent.
			agent.Newsletter = false;
			InfoletNews.System.Agents.Update();
		}

		[Fact]
		public void PushSendsNewestItemsWithAccount()
		{
			NewsletterTests.LetterAgent("Push", new DateTime(2030, 1, 1), new DateTime(2030, 1, 2));
			InfoletNews.Options.PushServer = servers.TlsHost;
			InfoletNews.Options.PushAccount = "mobile-user";
			InfoletNews.Options.PushPassword = "secret";
			DateTime before = DateTime.Now.AddSeconds(-1);
			Run("PushNewsThread");
			string package = File.ReadAllText(Directory.GetFiles(servers.Folder, "package-*.xml")[0]);
			Assert.StartsWith("Account: mobile-user\r\nPassword: secret\r\n", package);
			Assert.True(package.IndexOf("<Title>Push new</Title>") > 0);
			// Newest first: the later-dated "Push new" item must come before "Push old" in the
			// package.
			Assert.True(package.IndexOf("<Title>Push new</Title>") < package.IndexOf("<Title>Push old</Title>"));
			Assert.True(InfoletNews.Options.PushTime >= before);
		}
	}
}
