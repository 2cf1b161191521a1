using System.Collections.Generic;
using ReaderAPI.UHF.Entity;
using ReaderAPI.UHF.Enums;

namespace ReaderAPI.UHF.Interfaces;

/// <summary>
/// Public operations shared by the Ax readers. Network, port and wifi changes only take effect
/// after a reboot, and a reboot drops open TCP clients.
/// </summary>
public interface IURAx
{
    /// <summary>
    /// 读写器复位.
    /// 如果是开启了TCP服务的，客户端的连接将会自动断开.如果是关闭TCP服务的，需要重新打开通讯接口.
    /// </summary>
    bool DeviceReboot();

    /// <summary>
    /// 获取读写器版本号.
    /// </summary>
    /// <returns>软件版本号</returns>
    string GetDeviceHardwareVersion();

    /// <summary>
    /// 获取TCP服务版本号
    /// </summary>
    string GetTCPServiceVersion();

    /// <summary>
    /// 设置以太网TCP IP信息.
    /// 修改配置信息后读写器需要重启才能生效.
    /// </summary>
    /// <param name="ipconfig">网络信息配置</param>
    /// <returns>结果标志</returns>
    bool SetEthernetConfigInfo(ReaderIPConfig ipconfig);

    /// <summary>
    /// 设置TCP服务端的端口号.默认获取的参数如果为00则自动为为8888,02则为9999
    /// 修改配置信息后读写器需要重启才能生效.
    /// </summary>
    /// <param name="port">端口号 范围为0~65535</param>
    /// <returns>结果标志</returns>
    bool SetTCPServicePort(int port);

    /// <summary>
    /// 设置WIFI的IP.
    ///  修改配置信息后读写器需要重启才能生效.
    /// </summary>
    /// <param name="ipconfig">网络信息配置</param>
    bool SetWifiConfigInfo(WifiConfig ipconfig);

    /// <summary>
    /// 设置天线
    /// </summary>
    /// <param name="list">天线列表配置信息</param>
    bool SetANT(List<AntennaState> list);

    /// <summary>
    /// 获取天线信息
    /// </summary>
    /// <returns>天线列表信息，不包含"0x40"标志,bit1标识一个天线</returns>
    List<AntennaState> GetANT();

    /// <summary>
    /// 设置单个天线功率
    /// </summary>
    /// <param name="ant">需要设置的天线</param>
    /// <param name="power">225~3000表示22.5~30dbm</param>
    bool SetAntennaPower(AntennaEnum ant, int power);

    /// <summary>
    /// 查询各天线的功率
    /// </summary>
    /// <returns>各天线的功率信息列表</returns>
    List<AntennaPowerEntity> GetAntennaPower();

    /// <summary>
    /// 获取TCP服务的IP配置参数
    /// </summary>
    /// <returns>读写器获得的TCP服务的IP配置参数</returns>
    ReaderIPConfig GetEthernetIpConfig();

    /// <summary>
    /// Returns the wifi settings; the result type matches the argument of SetWifiConfigInfo.
    /// </summary>
    WifiConfig GetWifiIpConfig();

    /// <summary>
    /// 写物理地址
    /// </summary>
    /// <param name="mac">物理地址需要有六位 例：F0:B5:A1:2A:F1:19，# F0:B5就是厂商的统一指定，无须考虑</param>
    bool WriteEthernetMac(string mac);

    /// <summary>
    /// 读物理地址
    /// </summary>
    /// <returns>物理地址，六位，例：F0:B5:A1:2A:F1:19;# F0:B5就是厂商的统一指定，无须考虑</returns>
    string ReadEthernetMac();

    /// <summary>
    /// 获取读写器当前IP地址
    /// </summary>
    ReaderIPConfig GetReaderCurrentIpConfig();

    /// <summary>
    /// 开启无线网络
    /// </summary>
    bool OpenWifi();

    /// <summary>
    /// 关闭无线网络
    /// </summary>
    bool CloseWifi();

    /// <summary>
    /// 获取附近无线设备的列表.
    /// </summary>
    List<WifiHotspotInfo> GetWifiHotspotInfo();

    /// <summary>
    /// 设置升级进度
    /// </summary>
    void SetUpgradeProgress(IUpgradeProgress iUpgradeProgress);

    /// <summary>
    /// 升级TCP服务前的准备
    /// </summary>
    void ReadyUpgradeTcpService();

    /// <summary>
    /// 发送升级数据包
    /// </summary>
    /// <param name="data">升级数据</param>
    /// <returns>返回操作结果</returns>
    bool SetUpgradeTcpServiceData(byte[] data);

    /// <summary>
    /// 启动升级TCP服务
    /// </summary>
    /// <returns>返回操作结果</returns>
    bool StartUpgradeTcpService();

    /// <summary>
    /// 蜂鸣器响声
    /// </summary>
    /// <param name="time">蜂鸣时间 [MIN,MAX] 毫秒</param>
    void BuzzerOn(int time);

    /// <summary>
    /// 关闭蜂鸣器
    /// </summary>
    /// <returns>操作成功:true;操作失败:false</returns>
    bool BuzzerOff();

    /// <summary>
    /// GPI状态反转.
    /// </summary>
    /// <param name="isReverse">true 反转，false正常状态</param>
    void SetGPIStateReverse(bool isReverse);
}

/// <summary>
/// Callback for upgrade feedback, registered through SetUpgradeProgress. Progress takes a numeric
/// progress value and Mesage takes status text.
/// </summary>
public interface IUpgradeProgress
{
    void Progress(int value);

    void Mesage(string msg);
}
