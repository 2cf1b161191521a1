/*
 * Maps an antenna port number to its AntennaEnum member, from 1 to ANT1 through 8 to ANT8.
 */
namespace ReaderAPI.UHF.Enums
{
    public class Antenna
    {
        public static AntennaEnum GetAntennaEnumByValue(int value)
        {
            switch (value)
            {
                case 1:
                    return AntennaEnum.ANT1;
                case 2:
                    return AntennaEnum.ANT2;
                case 3:
                    return AntennaEnum.ANT3;
                case 4:
                    return AntennaEnum.ANT4;
                case 5:
                    return AntennaEnum.ANT5;
                case 6:
                    return AntennaEnum.ANT6;
                case 7:
                    return AntennaEnum.ANT7;
                case 8:
                    return AntennaEnum.ANT8;
                // Any other value, such as 0, 9 or a negative number, also yields ANT8 rather than
                // raising an error.
                default:
                    return AntennaEnum.ANT8;
            }
        }
    }
}
