// Example: scripted browsing (CallaDex web agents) and a LinksWithText weblet against a local site.
// Usage: WebAgents.exe http://127.0.0.1:PORT/  (a server of the site/ folder at that address)
using System;
using System.Threading;
using mshtml;
using Sollanor.CallaDex;

class Program
{
	static CallaDexExplorer browser = new CallaDexExplorer();
	static ManualResetEvent done = new ManualResetEvent(false);

	static int Main(string[] args)
	{
		// With no argument the example uses this local address, so a site must be served there.
		string root = args.Length > 0 ? args[0] : "http://127.0.0.1:8123/";
		WebAgentCollection agents = new WebAgentCollection();
		agents.Browser = browser;
		agents.Add(new Navigate(root + "search.html"));
		agents.Add(new EnterText("q", "bridge"));
		agents.Add(new PushButton("go"));
		agents.Add(new FollowLink("More news"));
		// Step counts calls and prints the entry of its names array at that count, so the four
		// agents and the four names must stay in the same order and number. A fifth agent would
		// index past the array.
		for (int i = 0; i < agents.Count; i++)
			agents[i].Acted += new Acted(Step);
		agents.Act();
		// The agents run on the browser's threads; this waits at most 30 seconds for Step to set
		// done after the last agent.
		if (!done.WaitOne(30000))
		{
			Console.WriteLine("The agents did not finish; is the site served at " + root + "?");
			return 1;
		}

		LinksWithText weblet = new LinksWithText("item");
		// The weblet reads the page that the last agent, FollowLink, reached.
		weblet.Location = browser.Document;
		weblet.Work();
		Console.WriteLine("Links with \"item\" on that page:");
		foreach (AnchorWeblet a in weblet.Result.GetWeblets())
			Console.WriteLine("  " + a.Title + " -> " + a.Url);
		return 0;
	}

	static int steps = 0;

	static void Step()
	{
		IHTMLDocument2 doc = browser.Document;
		string[] names = { "Navigated to", "Entered text in q on", "Pushed go, now on", "Followed \"More news\" to" };
		Console.WriteLine(names[steps] + " " + doc.url);
		if (++steps == names.Length)
			done.Set();
	}
}
