/*
 * Collects translated browsing error texts in one static set shared by every caller, then shows
 * them together as a single error notification. The PrepareErrorMessageIfNeeded overloads pass
 * input down a chain: a string code is parsed to an int, an int defined in BrowsingError becomes
 * that enum value, and an enum value is translated from its name. A Win32Exception adds its own
 * message, and a BrowsingException adds its enum value. Anything else adds the "unknown" text with
 * the value appended. DisplayAllErrorMessages shows the set and empties it, and ClearErrorMessages
 * empties it without showing anything.
 */
using Assets.Scripts.Business;
using Assets.Scripts.Components;
using System;
using System.Collections.Generic;
using System.Linq;
using Renvetec.Api.Common.Results;
using Renvetec.Api.Common.Errors; 

namespace Assets.Scripts.Helpers.BrowsingHelpers
{
    public static class BrowsingErrorMessage
    {
        /// <summary>
        /// Being a set, it shows a text added twice only once. HashSet does not guarantee insertion
        /// order, so the joined lines may come out in any order.
        /// </summary>
        private static readonly HashSet<string> ErrorMessages = new HashSet<string>();

        public static void DisplayAllErrorMessages()
        {
            // An empty set shows no notification at all.
            if(ErrorMessages.Any() == false)
            {
                return;
            }

            NotifierHelper.Show(string.Join(Environment.NewLine, ErrorMessages.ToArray()), NotificationType.Error);
            ErrorMessages.Clear();
        }

        public static void ClearErrorMessages()
        {
            ErrorMessages.Clear();
        }

        public static void PrepareErrorMessageIfNeeded(string errorCode)
        {
            // TryParse fails on null or non-numeric text, so "abc" becomes -1. That value then
            // goes through the same defined-value check as any other int.
            if(int.TryParse(errorCode, out int errorCodeInt))
            {
                PrepareErrorMessageIfNeeded(errorCodeInt);
                return;
            }

            PrepareErrorMessageIfNeeded(-1);
        }

        public static void PrepareErrorMessageIfNeeded(int errorCode)
        {
            // If 7 is not a defined BrowsingError value, the text added is the translated unknown
            // text followed by " (7)".
            if(Enum.IsDefined(typeof(BrowsingError), errorCode))
            {
                PrepareErrorMessageIfNeeded((BrowsingError) errorCode);
                return;
            }

            string message = string.Format(LocalizationComponent.TranslateText("BrowsingError.Unknow") + " ({0})", errorCode);
            ErrorMessages.Add(message);
        }

        public static void PrepareErrorMessageIfNeeded(BrowsingError answer)
        {
            string errorMessage = LocalizationComponent.TranslateText("BrowsingError." + answer);

            ErrorMessages.Add(errorMessage);
        }

        public static void PrepareErrorMessageIfNeeded(System.ComponentModel.Win32Exception exception)
        {
            if (exception == null)
            {
                return;
            }

            // Only leading and trailing CR/LF are removed, so the text joins cleanly with the
            // newline separators used at display time.
            ErrorMessages.Add(exception.Message.Trim('\r', '\n'));
        }

        public static void PrepareErrorMessageIfNeeded(Exception exception)
        {
            if(exception == null)
            {
                return;
            }

            // A caller holding a plain Exception binds to this overload at compile time, so these
            // runtime type checks send it on to the specific handlers.
            if (exception is System.ComponentModel.Win32Exception win32Ex)
            {
                PrepareErrorMessageIfNeeded(win32Ex);
                return;
            }

            if(exception is BrowsingException browsingEx)
            {
                PrepareErrorMessageIfNeeded(browsingEx.BrowsingError);
                return;
            }

            // Formatting the exception into {0} calls its ToString, which includes the type, the
            // message and the stack trace.
            string message = string.Format(LocalizationComponent.TranslateText("BrowsingError.Unknow") + " ({0})", exception);
            ErrorMessages.Add(message);
        }
    }
}
