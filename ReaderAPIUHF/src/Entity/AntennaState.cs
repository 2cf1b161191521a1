/*
 * Holds one antenna identifier and an enable flag. The identifier can be reassigned through its
 * property, but the flag changes only through setEnable.
 */
using ReaderAPI.UHF.Enums;
using System;

namespace ReaderAPI.UHF.Entity
{
    public class AntennaState
    {
        private AntennaEnum antennaEnum;
        private Boolean isEnable;
        public AntennaState(AntennaEnum antennaEnum, Boolean isEnable)
        {
            this.antennaEnum = antennaEnum;
            this.isEnable = isEnable;
        }

        public AntennaEnum AntennaEnum
        {
            set { antennaEnum = value; }
            get { return antennaEnum; }
        }

        public Boolean IsEnable
        {
            get { return isEnable; }
        }

        public void setEnable(bool isEnable)
        {
            this.isEnable = isEnable;
        }
    }
}
