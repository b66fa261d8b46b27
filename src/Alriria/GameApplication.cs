using Cymemex.Framework;

namespace Alriria
{
    /// <summary>
    /// アプリケーション（Core）への窓口
    /// </summary>
    public static class GameApplication
    {
        /// <summary>
        /// Forwards to Core.I on every read and keeps no reference of its own.
        /// </summary>
        public static Core I => Core.I;
    }
}
