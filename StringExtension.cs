namespace sitemap_maker
{
    public static class StringExtension
    {
        //GetLast("Hello, World! How tall are you?", 5) = " you?"
        public static string GetLast(this string source, int tail_length)
        {
            // A tail length at or above the string length returns the whole string.
            if (tail_length >= source.Length)
                return source;
            return source.Substring(source.Length - tail_length);
        }
    }
}
