/*
 * Keeps one shared set of regular expression patterns for pulling a title, rating, release date,
 * runtime, actors, directors and plot out of page text. The patterns start from built-in defaults,
 * and a list passed to Init can replace them. Instance is null until Init runs, so Init has to be
 * called first.
 */
using System;
using System.Collections.Generic;

namespace Renvetec.ServerParameters
{
    public class ImdbRegex
    {
        private static ImdbRegex _instance;
        public static ImdbRegex Instance
        {
            get { return _instance; }
        }

        public String TitleRegex = "TitleBlock.*?>[^<>]*?<\\/h1>.*Original title:(?<Title>[^<]*)<\\/div|TitleBlock.*?>(?<Title>[^<>]*?)<\\/h1>";
        public String RatingRegex = "<span class=\"AggregateRatingButton__RatingScore-sc-1ll29m0-1 iTLWoV\">(?<Rating>[\\d]*\\.?[\\d]*)<\\/span>";
        public String ReleaseRegex = "\"datePublished\":\"(?<Release>[\\d-]+)\"";
        public String RuntimeRegex = "Runtime<\\/span><div.*?<span class=\"ipc-metadata-list-item__list-content-item\">(?<Runtime>.*?)<\\/span>.*?<\\/div>";
        /// <summary>
        /// The named groups sit inside a repeated group, so in .NET each group's Value holds only
        /// the last entry and its Captures collection holds every entry.
        /// </summary>
        public String ActorRegex = "\"actor\":\\[(?:{\"@type\":\"(?<Type>[^\"]+?)\",\"url\":\"(?<URL>[^\"]+?)\",\"name\":\"(?<Name>[^\"]*?)\"},?)*\\]";
        public String DirectorRegex = "\"director\":\\[(?:{\"@type\":\"(?<Type>[^\"]+?)\",\"url\":\"(?<URL>[^\"]+?)\",\"name\":\"(?<Name>[^\"]*?)\"},?)*\\]";
        public String PlotRegex = "<div class=\"Storyline__StorylineWrapper-sc-1b58ttw-0 iywpty\".*?<div>(?<Plot>.*?)<";

        private ImdbRegex()
        {

        }

        public static void Init(List<string> regex)
        {
            _instance = new ImdbRegex();
            // A null list, or one with fewer than six entries, keeps every default. Otherwise the
            // entries map by position, index 0 to title through index 5 to director.
            if (regex != null && regex.Count >= 6)
            {
                _instance.TitleRegex = regex[0];
                _instance.RatingRegex = regex[1];
                _instance.ReleaseRegex = regex[2];
                _instance.RuntimeRegex = regex[3];
                _instance.ActorRegex = regex[4];
                _instance.DirectorRegex = regex[5];
                // A seventh entry is optional and replaces only the plot pattern. Any entries
                // after it are ignored.
                if (regex.Count > 6) _instance.PlotRegex = regex[6];
            }
        }
    }
}
