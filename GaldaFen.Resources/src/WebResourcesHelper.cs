/*
 * Builds URLs for static files under the site's Content folders, appending a hash query taken from
 * the file when it exists on disk. IncludeUrl fills any {country} placeholder and falls back to
 * the Default folder. GetHash looks up the hash, or computes it once per file and folder, and
 * GetUrl assembles the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.IO;
using System.Security.Cryptography;
using System.Web.Hosting;
using System.Web.Caching;
using System.Collections.Concurrent;
using DraririxKernel.Configuration;
using DraririxKernel;
using DraririxKernel.Extensions;

namespace GaldaFen.Resources
{
    public static class WebResourcesHelper
    {
        public static readonly string ScriptsFolder = "/Content/JS";
        public static readonly string CssFolder = "/Content/{country}/css";
        public static readonly string ImgsFolder = "/Content/{country}/Images";
        public static readonly string LibsFolder = "/Scripts";
        public static readonly string ScriptBody = "<script type=\"text/javascript\" src=\"{0}\"></script>";
        public static readonly string CssBody = "<link rel=\"stylesheet\" href=\"{0}\" />";

        private static readonly object sync = new object();
        /// <summary>
        /// Holds the hash per file and folder for the app's lifetime. Missing files are cached as
        /// empty too, so a file added later gets no version query until restart. Concurrent, so
        /// requests may read it while another inserts.
        /// </summary>
        private static readonly ConcurrentDictionary<string, string> hashCache = new ConcurrentDictionary<string, string>();

        public static string IncludeUrl(HtmlHelper helper, string fileName, string folder)
        {
            // With Location.Code "fr", "site.css" and CssFolder, this first tries
            // "/Content/fr/css". If that gives no hash it uses "/Content/Default/css", and it
            // still returns that path without ?v= when the Default file is missing too.
            if (folder.Contains("{country}"))
            {
                // Location comes from the view's dynamic ViewBag; when no Location is set,
                // "Default" is used.
                string country = helper.ViewBag.Location != null ? helper.ViewBag.Location.Code : "Default";
                var folderWithCountry = folder.Replace("{country}", country);
                var hash = GetHash(fileName, folderWithCountry);
                if (hash.IsNullOrEmpty())
                {
                    folderWithCountry = folder.Replace("{country}", "Default");
                    hash = GetHash(fileName, folderWithCountry);
                }
                return GetUrl(fileName, folderWithCountry, hash);
            }
            var hashc = GetHash(fileName, folder);
            return GetUrl(fileName, folder, hashc);
        }

        private static string GetUrl(string fileName, string folder, string hash)
        {
            return (!hash.IsNullOrEmpty() ? "{0}/{1}?v={2}".F(folder, fileName, hash) : "{0}/{1}".F(folder, fileName));
        }

        private static string GetHash(string fileName, string folder)
        {
            string key = "{0}__{1}".F(fileName, folder);

            // This is a double-checked lock: the inner check stops two threads that both missed
            // from reading the file twice, and the lock serializes all first reads.
            if (!hashCache.ContainsKey(key))
            {
                lock (sync)
                {
                    if (!hashCache.ContainsKey(key))
                    {
                        hashCache[key] = ReadFileHash(fileName, folder);
                    }
                }
            }

            return hashCache[key];
        }

        private static string ReadFileHash(string fileName, string folder)
        {
            // Folders are rooted at the application's physical path, and a missing file yields an
            // empty hash.
            var fileInfo = new FileInfo("{0}{1}/{2}".F(HttpRuntime.AppDomainAppPath, folder, fileName));
            if (fileInfo.Exists)
            {
                return fileInfo.GetMD5();
            }
            return string.Empty;
        }
    }
}
