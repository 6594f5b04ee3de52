/*
 * Re-exposes the three callbacks of a WebControlVB6 EventHandlerClass as ordinary .NET events. The
 * constructor registers OnElementClick, OnFormSubmit and OnInputChange with the handler. Each of
 * these raises the matching event with the same arguments. Process passes an MSHTML document to
 * the handler.
 */
using System.Diagnostics;
using System.Windows.Forms;

namespace Sollanor.Internet
{
	public class BrowserInternalEventsHandler
	{
		public delegate void FormSubmitHandler(string formName);
		public event FormSubmitHandler FormSubmit;
		public delegate void ElementClickHandler(string url);
		public event ElementClickHandler ElementClick;
		public delegate void InputChangeHandler(string inputName, string newText);
		public event InputChangeHandler InputChange;

		// Members
		private WebControlVB6.EventHandlerClass handler = new WebControlVB6.EventHandlerClass();

		public BrowserInternalEventsHandler()
		{
			handler.BrowserClick.Add(new WebControlVB6.BrowserClickEvent(OnElementClick));
			handler.BrowserFormSubmit.Add(new WebControlVB6.BrowserFormSubmitEvent(OnFormSubmit));
			handler.BrowserInputChanged.Add(new WebControlVB6.BrowserInputChangedEvent(OnInputChange));
		}

		public void Process(mshtml.IHTMLDocument doc)
		{
			// The document goes by ref as the handler's signature requires; a reassignment there
			// affects only this parameter.
			handler.Process(ref doc);
		}

		/// <summary>
		/// Public, so callers can also raise FormSubmit directly without the handler.
		/// </summary>
		public void OnFormSubmit(string formName)
		{
			// With no subscribers the callback is dropped instead of throwing a
			// NullReferenceException.
			if (FormSubmit != null)		
				FormSubmit(formName);
		}
		public void OnElementClick(string url)
		{
			if (ElementClick != null)
				ElementClick(url);
		}
		public void OnInputChange(string inputName, string newText)
		{
			if (InputChange != null)
				InputChange(inputName, newText);
		}
	}
}
