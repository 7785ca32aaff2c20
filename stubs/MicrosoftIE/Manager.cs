// STAND-IN for the outside assembly that gives the control panel Microsoft.IE.Manager (not served
// by any package registry). It holds only what the control panel calls: IsValidURL, which tells
// whether a string is a well-formed absolute URL that starts with its own scheme ("http:",
// "mailto:", ...), so that "www.example.com" is not valid and "http://www.example.com" is.
using System;

namespace Microsoft.IE
{
    public static class Manager
    {
        public static bool IsValidURL(string url)
        {
            Uri uri;
            if (String.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                return false;
            }
            // Mono takes "/path" for an absolute file URI; only a URL that names its scheme counts.
            return url.StartsWith(uri.Scheme + ":", StringComparison.OrdinalIgnoreCase);
        }
    }
}
