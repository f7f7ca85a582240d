// Stand-in for the DraririxKernel library, which can't be had: string, file and JSON extensions.
using System;
using System.IO;
using System.Security.Cryptography;
using Newtonsoft.Json;

namespace DraririxKernel.Extensions
{
    public static class Extensions
    {
        public static string F(this string format, params object[] args)
        {
            return string.Format(format, args);
        }

        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        public static string GetMD5(this FileInfo file)
        {
            using (var md5 = MD5.Create())
            using (var stream = file.OpenRead())
            {
                return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", string.Empty).ToLowerInvariant();
            }
        }

        public static T DeserializeFromJson<T>(this string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
