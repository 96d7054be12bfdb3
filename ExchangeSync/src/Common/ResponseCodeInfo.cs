namespace ExchangeSync.Common
{
    /// <summary>
    /// Holds a message and its comments, which only the constructor sets; a default instance leaves
    /// both null.
    /// </summary>
    public struct ResponseCodeInfo
    {
        public string Message { get { return message; } }
        public string Comments { get { return comments; } }

        private string message;
        private string comments;

        public ResponseCodeInfo(string message, string comments)
        {
            this.message = message;
            this.comments = comments;
        }
    }
}
