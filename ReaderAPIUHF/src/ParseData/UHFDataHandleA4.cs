/*
 * Routes each parsed A4 frame: continuous-inventory tag frames (0x83) go to the base tag queue,
 * GPIO input replies to a private GPIO queue, and everything else to the base command list through
 * AddOtherCmd. Each queue is locked while used because parseData runs on the transport's receive
 * thread while callers drain the queues from other threads.
 */
using System.Collections.Generic;
using ReaderAPI.UHF.Interfaces;

namespace ReaderAPI.UHF.ParseData
{
    /// <summary>
    /// A4 读写器的数据分发: 连续盘点的标签帧进标签队列, GPIO 输入状态进 GPIO 队列, 其余进命令列表
    /// </summary>
    internal class UHFDataHandleA4 : UHFDataHandleBase, IGPIO
    {
        private const int CMD_INVENTORY_TAG = 0x83;//连续盘点返回的标签帧
        private const int CMD_A1_REPLY = 0xA2;//0xA1 通用命令的回复
        private const int SUB_GPIO_INPUT = 0x14;//获取GPIO输入状态的子命令

        private Queue<CMDInfo> gpioCmdList = new Queue<CMDInfo>();

        private static bool IsGPIOData(CMDInfo info)
        {
            // A GPIO frame is a 0xA2 reply whose first data byte is 0x14; the null and length
            // checks send empty replies to the command list instead.
            return info.cmd == CMD_A1_REPLY && info.data != null && info.data.Length > 0 && info.data[0] == SUB_GPIO_INPUT;
        }

        public override bool IsBuildFullData(CMDInfo cmdinfo)
        {
            return IsGPIOData(cmdinfo);
        }

        public override void AddCmdList(CMDInfo info)
        {
            if (info.cmd == CMD_INVENTORY_TAG)
            {
                lock (tagCmdList)
                {
                    tagCmdList.Enqueue(info);
                }
            }
            else if (IsGPIOData(info))
            {
                lock (gpioCmdList)
                {
                    gpioCmdList.Enqueue(info);
                }
            }
            else
            {
                AddOtherCmd(info);
            }
        }

        public CMDInfo GetGPIOData()
        {
            lock (gpioCmdList)
            {
                // Returns null rather than blocking when the queue is empty, so callers poll.
                return gpioCmdList.Count > 0 ? gpioCmdList.Dequeue() : null;
            }
        }

        public void CleanGPIOData()
        {
            lock (gpioCmdList)
            {
                gpioCmdList.Clear();
            }
        }
    }
}
