namespace Jalvirix
{
    /// <summary>
    /// Declaration order fixes the values, OFF being 0, so a default-initialized field reads as not
    /// pressed.
    /// </summary>
    public enum BUTTONSTATUS
    {
        /// <summary>
        /// ボタンは押されていません
        /// </summary>
        OFF,
        /// <summary>
        /// ボタンが押されています
        /// </summary>
        ON,
        /// <summary>
        /// ボタンを叩きました
        /// </summary>
        PUSH,
        /// <summary>
        /// ボタンを戻しました
        /// </summary>
        LEFT
    }
    public enum BUTTONDATA{
        /// <summary>
        /// マウス左
        /// </summary>
        MOUSELEFT,
        /// <summary>
        /// マウス右
        /// </summary>
        MOUSERIGHT}
    
}
