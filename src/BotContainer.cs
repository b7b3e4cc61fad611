namespace JalneTec
{
    internal class BotContainer
    {
        internal string device;
    }
}
