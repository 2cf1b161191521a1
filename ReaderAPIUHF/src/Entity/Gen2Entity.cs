/*
 * Holds Gen2 inventory settings as plain ints where -1 means not set. The tests round-trip all
 * fourteen values through SetGen2 and GetGen2, and expect SetGen2 to throw ArgumentException when
 * MaxQ is left at -1.
 */
namespace ReaderAPI.UHF.Entity
{
    /// <summary>
    /// GEN2 参数, 未设置的值为 -1
    /// </summary>
    public class Gen2Entity
    {
        public int SelectTarget { get; set; } = -1;
        public int SelectAction { get; set; } = -1;
        public int SelectTruncate { get; set; } = -1;
        public int Q { get; set; } = -1;
        public int StartQ { get; set; } = -1;
        public int MinQ { get; set; } = -1;
        public int MaxQ { get; set; } = -1;
        public int QueryDR { get; set; } = -1;
        public int QueryM { get; set; } = -1;
        public int QueryTRext { get; set; } = -1;
        public int QuerySel { get; set; } = -1;
        public int QuerySession { get; set; } = -1;
        public int QueryTarget { get; set; } = -1;
        public int LinkFrequency { get; set; } = -1;
    }
}
