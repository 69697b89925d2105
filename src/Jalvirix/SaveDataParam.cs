using System;

namespace Jalvirix
{
    /// <summary>
    /// セーブデータに格納するときの要素他
    /// </summary>
    public class SaveDataParam
    {
        /// <summary>
        /// 現在使用中のチャンネルか否か
        /// </summary>
        public bool IsUse;

        /// <summary>
        /// セーブした日時
        /// </summary>
        public DateTime Day;
    }
}
