namespace MelbeTra.NVR.AddIn
{
    /// <summary>
    /// 定義進度資料的鍵值
    /// </summary>
    public enum JobData
    {
        #region 依照各輸出項目拿取

        /// <summary>
        /// 選定的建構物名稱
        /// </summary>
        ItemName,
        /// <summary>
        /// 選定的輸入項目
        /// </summary>
        Input,
        /// <summary>
        /// 選定的影音資料夾位址
        /// </summary>
        Folder,
        /// <summary>
        /// 選定的輸出項目
        /// </summary>
        Output,
        /// <summary>
        /// 選定的錄影器
        /// </summary>
        VlcRecorder,
        /// <summary>
        /// 可以順序播放的進度項目集合
        /// </summary>
        Items,
        /// <summary>
        /// 以順序播放方式的播放器所在的索引值
        /// </summary>
        PlayIndex,
        /// <summary>
        /// 進度項目對應的錄影器
        /// </summary>
        AddInRecorder,
        /// <summary>
        /// 輸出開始時間
        /// </summary>
        StartDateTime,
        /// <summary>
        /// 輸出結束時間
        /// </summary>
        EndDateTime,
        /// <summary>
        /// 進度項目在資料庫的索引值
        /// </summary>
        RowId,
        /// <summary>
        /// 記錄是檔案是否為初始輸出
        /// </summary>
        InitFlag,

        #endregion
        
        #region 使用於最後輸出

        /// <summary>
        /// 輸出間隔秒數
        /// </summary>
        Interval,
        /// <summary>
        /// 輸出時選擇的影音編碼器
        /// </summary>
        VideoOutputMux,

        #endregion
    }
}
