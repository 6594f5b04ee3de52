/*
 * Wraps a WebControlVB6 EventHandlerClass. The constructor registers three private callbacks on
 * its click, form-submit and input-changed lists, and Process hands an MSHTML document to that
 * handler. BrowseUrl creates one recorder and calls Process after each page finishes loading.
 */
using System.Windows.Forms;
using Sollanor.Internet;
using WebControlVB6;
using System.Diagnostics;

namespace Sollanor.CallaDex
{
	//==================================================================================
	public class InternetRecorder
	{
		/// <summary>
		/// Created with the recorder so the constructor can register callbacks on it before the
		/// first Process call.
		/// </summary>
		private EventHandlerClass eventHandler = new EventHandlerClass();

		//==================================================================================
		public InternetRecorder()
		{
			eventHandler.BrowserClick.Add(new BrowserClickEvent(OnElementClicked));
			eventHandler.BrowserFormSubmit.Add(new BrowserFormSubmitEvent(OnFormSubmit));
			eventHandler.BrowserInputChanged.Add(new BrowserInputChangedEvent(OnInputTextChanged));
		}
		//==================================================================================
		public void Process(mshtml.IHTMLDocument doc)
		{
			// The handler's Process takes the document by ref, so a reassignment inside it changes
			// only this parameter, not the caller's variable.
			eventHandler.Process(ref doc);
		}
		//==================================================================================
		private void OnElementClicked(string elementName)
		{
		}
		//==================================================================================
		private void OnFormSubmit(string formName)
		{
		}
		//==================================================================================
		private void OnInputTextChanged(string inputName, string newText)
		{
		}
	}
}
