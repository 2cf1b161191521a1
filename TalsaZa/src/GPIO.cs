/*
 * Snapshot of eight inputs and eight outputs, both as bit masks with bit0 for port 1 and as one
 * bool per port, plus IsBelievable to mark whether the reading is valid.
 */
namespace TalsaZa
{
    public class GPIO
    {
        public byte InputValue;     //输入口状态，bit0对应输入口1
        public byte OutputValue;    //输出口状态，bit0对应输出口1
        public bool InputGPIO1Value;
        public bool InputGPIO2Value;
        public bool InputGPIO3Value;
        public bool InputGPIO4Value;
        public bool InputGPIO5Value;
        public bool InputGPIO6Value;
        public bool InputGPIO7Value;
        public bool InputGPIO8Value;
        public bool OutputGPIO1Value;
        public bool OutputGPIO2Value;
        public bool OutputGPIO3Value;
        public bool OutputGPIO4Value;
        public bool OutputGPIO5Value;
        public bool OutputGPIO6Value;
        public bool OutputGPIO7Value;
        public bool OutputGPIO8Value;
        public bool IsBelievable;   //数据是否可信
    }
}
