/*
 * Turns a message category and message text into the text for the current language, and supplies
 * the language choices. The static constructor creates both repositories once. Every call to T
 * then shares them. T first finds the source row, then looks for its translation in
 * Globals.CurrentLanguage. When no translation exists, it falls back to the source text.
 */
using NORLENIA.Data.Interfaces;
using NORLENIA.Data.Models;
using NORLENIA.Data.Services;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using NORLENIA.MVC.NET;

namespace System.Web
{
	/// <summary>
	/// Translate methods
	/// </summary>
	public  class Translate
	{
        private static ISourceMessageRepository sourceMessage;
        private static IMessageRepository messageTranslation;
        static Translate()
		{
            sourceMessage = new SourceMessageRepository();
            messageTranslation = new MessageRepository();
        }

        /// <summary>
        /// Translate message by category and message
        /// </summary>
        public static String T(string category, string message)
        {
            Sys_SourceMessage source = sourceMessage.GetByMessage(category, message);
            // The source row must exist, because its ID is read directly. The language match in
            // GetByMessage ignores case.
            Sys_Message translation = messageTranslation.GetByMessage(Globals.CurrentLanguage, source.ID);
            if (translation == null)
                return source.Message;
            else
                return translation.Translation;
        }


        /// <summary>
        ///Return Accepted language
        /// </summary>        
        public static IEnumerable<SelectListItem> AcceptedLanguages()
        {
            // Each call returns a new list with two items, whose values are "vi" and "en".
            return new List<SelectListItem> {
                new SelectListItem{ Text = "Vietnamese", Value = "vi"},
                new SelectListItem{ Text = "English", Value = "en"}
            };
        }
	}
}
