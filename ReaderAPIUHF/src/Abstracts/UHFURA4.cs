using System.Collections.Generic;
using ReaderAPI.UHF.Base;
using ReaderAPI.UHF.Entity;
using ReaderAPI.UHF.Interfaces;
using ReaderAPI.UHF.ParseData;

namespace ReaderAPI.UHF.Abstracts
{
	public abstract class UHFURA4 : UHFURAxBase, IUHFURA4
	{
		/// <summary>
		/// GPO1打开或关闭 GPO是应用层命名，输出输
		/// </summary>
		/// <param name="on">on</param>
		/// <returns>成功返回true, 否则返回false</returns>
		public abstract bool Output1OnAndOff(bool on);
		/// <summary>
		/// GPO2打开或关闭 GPO是应用层命名，输出输
		/// </summary>
		/// <param name="on">on</param>
		/// <returns>成功返回true, 否则返回false</returns>
		public abstract bool Output2OnAndOff(bool on);
		/// <summary>
		/// GPO3打开或关闭 GPO是应用层命名，输出输
		/// </summary>
		/// <param name="on">on</param>
		/// <returns>成功返回true, 否则返回false</returns>
		public abstract bool Output3OnAndOff(bool on);
		/// <summary>
		/// GPO4打开或关闭 GPO是应用层命名，输出输
		/// </summary>
		/// <param name="on">on</param>
		/// <returns>成功返回true, 否则返回false</returns>
		public abstract bool Output4OnAndOff(bool on);
		/// <summary>
		/// WG输出data0管脚是否有效
		/// </summary>
		/// <param name="on">data0管脚是否有效</param>
		/// <returns>成功返回true, 否则返回false</returns>
		public abstract bool OutputWgData0OnAndOff(bool on);
		/// <summary>
		/// WG输出data1管脚是否有效
		/// </summary>
		/// <param name="on">data1管脚是否有效</param>
		/// <returns>成功返回true, 否则返回false</returns>
		public abstract bool OutputWgData1OnAndOff(bool on);
		/// <summary>
		/// 查询和设置GPO 应用层命名 输出
		/// </summary>
		/// <param name="list">查询 传数据里为null,GPOEntity的On分别为null</param>
		/// <returns>查询结果和GPO状态</returns>
		public abstract bool OutputOnAndOff(List<GPOEntity> list);
	}
}
