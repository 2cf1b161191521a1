/*
 * Carries one tag parsed during continuous inventory to InventoryTagEvent handlers; the tag
 * reference is stored as given and can be replaced through TagInfo.
 */
using ReaderAPI.UHF.Entity;
using System;

namespace ReaderAPI.UHF.ReaderEventArgs
{
    public class InventoryTagEventArgs : EventArgs
    {
        private UHFTAGInfo tagInfo;

        /// <summary>
        /// Tag 所有信息
        /// </summary>
        public UHFTAGInfo TagInfo
        {
            get { return tagInfo; }
            set { tagInfo = value; }
        }

        public InventoryTagEventArgs(UHFTAGInfo info)
        {
            tagInfo = info;
        }
    }
}
