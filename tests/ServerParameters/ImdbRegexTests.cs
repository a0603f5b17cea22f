/*
 * Tests how ImdbRegex.Init fills its regex fields from a list. Null or an empty list keeps the
 * defaults, while a long enough list replaces the fields in a fixed order. Every test calls Init
 * first because Instance is shared static state.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Renvetec.ServerParameters;
using Xunit;

namespace Renvetec.Tests.ServerParameters
{
    public class ImdbRegexTests
    {
        /// <summary>
        /// Seven one-letter patterns, one per field in the order Init assigns them, from the title
        /// through to the plot.
        /// </summary>
        private static readonly string[] Custom = { "t", "r", "rel", "run", "a", "d", "p" };

        [Fact]
        public void DefaultTitleRegexPrefersTheOriginalTitle()
        {
            ImdbRegex.Init(null);
            string html = "<div class=\"TitleBlock\"><h1>Matrix</h1><div>Original title: The Matrix</div>";

            // The default pattern captures the text after "Original title:", including its leading
            // space, rather than the h1 text.
            Assert.Equal(" The Matrix", Regex.Match(html, ImdbRegex.Instance.TitleRegex).Groups["Title"].Value);
        }

        [Fact]
        public void InitSetsTheFieldsInListOrderAndStartsAgainFromTheDefaults()
        {
            ImdbRegex.Init(null);
            string defaultTitle = ImdbRegex.Instance.TitleRegex, defaultPlot = ImdbRegex.Instance.PlotRegex;

            // A five-entry list does not replace even the first field.
            ImdbRegex.Init(Custom.Take(5).ToList());
            Assert.Equal(defaultTitle, ImdbRegex.Instance.TitleRegex);

            // Six entries set the first six fields in list order and leave the plot at its
            // default. A seventh entry then sets the plot as well.
            ImdbRegex.Init(Custom.Take(6).ToList());
            var six = ImdbRegex.Instance;
            Assert.Equal(Custom.Take(6), new[] { six.TitleRegex, six.RatingRegex, six.ReleaseRegex, six.RuntimeRegex, six.ActorRegex, six.DirectorRegex });
            Assert.Equal(defaultPlot, six.PlotRegex);

            ImdbRegex.Init(Custom.ToList());
            Assert.Equal("p", ImdbRegex.Instance.PlotRegex);

            // An empty list given after custom ones restores the defaults, so each Init starts
            // again from the defaults instead of keeping earlier values.
            ImdbRegex.Init(new List<string>());
            Assert.Equal(defaultTitle, ImdbRegex.Instance.TitleRegex);
            Assert.Equal(defaultPlot, ImdbRegex.Instance.PlotRegex);
        }
    }
}
