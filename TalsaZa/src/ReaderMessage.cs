/*
 * Version and identity strings for the API, module, mainboard and reader, plus the module serial
 * number; IsBelievable marks whether they were read successfully.
 */
namespace TalsaZa
{
    public class ReaderMessage
    {
        public string APIversion;               //API版本号
        public string ModuleName;               //模块名称
        public string ModuleHardwareVersion;    //模块硬件版本号
        public string ModuleFirmwareVersion;    //模块固件版本号
        public string MainboardHardwareVersion; //主板硬件版本号
        public string MainboardFirmwareVersion; //主板固件版本号
        public string ReaderVersion;            //阅读器版本
        public string ModuleSN;                 //模块序列号
        public bool IsBelievable;               //数据是否可信
    }
}
