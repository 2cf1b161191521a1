/*
 * Trigger setup: a mode from 0 to 3, the trigger bytes, and byte actions for success and failure.
 */
namespace TalsaZa
{
    public class GPIOaction
    {
        public byte TriggerModel;       //触发方式0，1，2，3
        public byte[] Action;           //触发数据
        public byte[] Action_Success;   //成功时的动作
        public byte[] Action_Fail;      //失败时的动作
        public bool IsBelievable;       //数据是否可信
    }
}
