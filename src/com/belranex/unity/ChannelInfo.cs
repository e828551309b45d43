namespace com.belranex.unity
{
    /// <summary>
    /// A channel's or operator's code and package suffix. SMS pay is on unless a channel turns it off.
    /// </summary>
    public class ChannelInfo
    {
        public string code;
        public string suffix;
        public string symbol;
        public string channel;
        public bool onlinepay;
        public bool smspay8 = true;
        public bool icon;
    }
}
