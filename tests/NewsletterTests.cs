/*
 * Each test points NewsletterServer at the local server and builds an agent over its own source,
 * which holds one older and one newer item. It then sends a newsletter through InfoletNews.System
 * and reads the mail-*.eml files the server writes into its folder.
 */
using System;
using System.IO;
using System.Web.Services.Protocols;
using BribeNia;
using Sollanor.CallaDex;
using Xunit;

namespace Tests
{
	[Collection("InfoletNews settings")]
	public class NewsletterTests : IDisposable
	{
		StandInServers servers = new StandInServers();

		public void Dispose()
		{
			servers.Dispose();
		}

		// An agent of its own source with two stored items (old, new) of the given times.
		internal static Agent LetterAgent(string name, DateTime oldAt, DateTime newAt, params string[] recipients)
		{
			BribeNia.Rule source = new BribeNia.Rule();
			source.Name = name + " feed";
			InfoletNews.System.Sources.Add(source);
			InfoletNews.System.Sources.Update();
			Agent agent = new Agent();
			InfoletNews.System.Agents.Add(agent);
			agent.Name = name;
			agent.IsSourceSearch = true;
			agent.Sources.Add(source);
			foreach (string recipient in recipients)
				agent.EmailRecipients.Add(recipient);
			InfoletNews.System.Agents.Update();
			object[][] items = {
				new object[] { source.RuleID, name + " old", "http://old.example/", oldAt, "" },
				new object[] { source.RuleID, name + " new", "http://new.example/", newAt, "" } };
			BribeNiaTests.InsertInfolets("RuleID Title Url FoundAt Source", items);
			return agent;
		}

		Agent LetterAgent(string name, params string[] recipients)
		{
			// Set before the agent is built, so every send goes to this test's server.
			InfoletNews.Options.NewsletterServer = servers.Host;
			return LetterAgent(name, new DateTime(2026, 6, 1, 8, 0, 0), new DateTime(2026, 6, 3, 8, 0, 0), recipients);
		}

		[Fact]
		public void NewsletterOfNewItemsIsMailedToItsRecipients()
		{
			Agent agent = LetterAgent("Letter", "a@news.example", "b@news.example");
			// Only items found after the given day are passed, which leaves out the older item.
			InfoletNews.System.SendAgentNewsletter(agent, agent.GetInfolets(new DateTime(2026, 6, 2)));
			string[] mails = Directory.GetFiles(servers.Folder, "mail-*.eml");
			Assert.Single(mails);
			string mail = File.ReadAllText(mails[0]);
			// Recipients are joined with ", ", and the subject starts with the agent's name.
			Assert.Contains("To: a@news.example, b@news.example\r\nSubject: Letter - ", mail);
			Assert.Contains("\r\nLetter new\r\nhttp://new.example/\r\n2026-06-03 08:00 - Letter feed\r\n", mail);
			Assert.DoesNotContain("Letter old", mail);
		}

		[Fact]
		public void NewsletterWithoutRecipientsIsRefused()
		{
			Agent agent = LetterAgent("Lonely");
			InfoletCollection items = agent.GetInfolets();
			// Both the list form and the single-item form refuse an agent without recipients, and
			// no file is written.
			Assert.ThrowsAny<SoapException>(() => InfoletNews.System.SendAgentNewsletter(agent, items));
			Assert.ThrowsAny<SoapException>(() => InfoletNews.System.SendAgentNewsletter(agent, items[0]));
			Assert.Empty(Directory.GetFiles(servers.Folder));
		}

		[Fact]
		public void SingleItemIsMailed()
		{
			Agent agent = LetterAgent("Single", "c@news.example");
			// The subject "Single new" shows that GetInfolets lists the newer item first.
			InfoletNews.System.SendAgentNewsletter(agent, agent.GetInfolets()[0]);
			string mail = File.ReadAllText(Directory.GetFiles(servers.Folder, "mail-*.eml")[0]);
			Assert.Contains("To: c@news.example\r\nSubject: Single new\r\n", mail);
			Assert.Contains("http://new.example/\r\nSingle feed", mail);
		}
	}
}
