/*
 * Event data for a change in the reader's inputs; the list is stored by reference, so later edits
 * to it by the raiser show through.
 */
using System;
using System.Collections.Generic;
using ReaderAPI.UHF.Entity;

namespace ReaderAPI.UHF.ReaderEventArgs
{
    public class GPIStateChangedEventArgs : EventArgs
    {
        public GPIStateChangedEventArgs(List<GPIStateEntity> gpiStateList)
        {
            GPIStateList = gpiStateList;
        }

        /// <summary>
        /// 各输入口的状态
        /// </summary>
        public List<GPIStateEntity> GPIStateList { get; }
    }
}
