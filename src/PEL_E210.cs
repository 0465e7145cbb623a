/*
 * Declares plain structs that mirror native memory layouts so they can be marshalled to and from
 * unmanaged code. Fields sit in the order declared, strings are inline fixed-width character
 * buffers, and byte arrays are inline fixed-length blocks. Several records end in an unused byte
 * block that brings them to a set total size.
 */
using System;
using System.Runtime.InteropServices;

namespace SettingInCSharpE210
{
    public struct DEVICEINFO
    {
        /// <summary>
        /// ByValTStr stores the string inline in SizeConst characters, which is 20 bytes with the
        /// default ANSI charset, and the terminator uses one of them. This record totals
        /// 20+20+4+4+20+100 = 168 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public String strMAC;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public String strIP;

        public uint dwModel;
        public uint dwVersion;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public String strName;

        /// <summary>
        /// The array must hold 100 bytes before the struct is marshalled to native memory.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
        public Byte[] pbUnused;
    };

    public struct SETTING_INFO
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public String strMAC;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public String strIP;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public String strName;

        public int nResult;
    };

    public struct E232_Modbus_Info
    {
        public int nModbusMode;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String szModbusPeerName;
        public int nModbusPort;
        public uint nAutosendPack;
        public uint nDeviceID;
    }

    //为兼容E280/E219系列模块，新增TCPTimeout项
    public struct ModbusInfo
    {
        public int nModbusMode;
        public int nModbusPort;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String szModbusPeerName;
        public int nModbusPeerPort;
        public int nTcpTimeout;     //为兼容E280/E219系列模块，仅E210/E218不使用
        /// <summary>
        /// These 768 bytes have room for 256 three-byte entries shaped like Modbus_AddressTable.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=256*3)]
        public Byte[] AddressTable;
        public int nLowerDeviceCom;  //Lower Device Com
    }
    public struct Modbus_AddressTable
    {
        public Byte nCom;
        public Byte nAddr485;
        public Byte nModbus_Type;   //0 Normal
    }

    public struct C2000SOCKETSTATUS
    {
        public int nComIndex;               // com口索引号
        public int nSocketIndex;            // section socket
        public int nWorkMode;               // 服务器模式时0，客户端模式时为1
        public int nLocalPort;              // 服务器模式时的监听端口
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String szPeerName;           // 客户段模式时的连接目标机器名
        public int nPeerPort;               // 目标机器端口
        public int bUseSocket;              // 是否在使用socket
        public int bConnected;              // 是否已经建立连接
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public String ipCurPeerAddr;
        public int nCurPeerPort;
        public UInt32 m_nConversionMode;    //2012-11-01更新，0X0透明通道，0X1MODBUS透明转换
        public UInt32 m_nFrameType;         //2012-11-01更新，0X0组包模式，0X1AT指令模式，0X2、0X3 预留
        public UInt32 m_nEnableFrameInfoToNet;//使能发送组包信息：目的IP、端口，源IP、端口
        public UInt32 m_nEnableFrameIdToNet;  //使能发送帧ID
        public UInt32 m_nFrameID;           //帧ID
        /// <summary>
        /// These 180 bytes fill out the record, so with ANSI strings the whole struct is
        /// 16+64+12+20+4+20+180 = 316 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 45 * 4)]
        public Byte[] pbUnused;
    } ;

    /// <summary>
    /// With default packing the 16-bit port is followed by two padding bytes, so this struct
    /// marshals to 8 bytes.
    /// </summary>
    public struct IP_PORT_SOCKETSETTING
    {
        public UInt32 m_dwIp;
        public UInt16 m_nPort;
    };

    public struct IP_RANG_SOCKETSETTING
    {
        public UInt32 m_dwIpStart;
        public UInt32 m_dwIPCount;
        public UInt32 m_nPort;
    }

    /// <summary>
    /// The explicit Size fixes the native record at 924 bytes: 4 for the multicast address plus 920
    /// unused.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 924)]
    public struct C2000_E210U_SETTING
    {
        public Int32 nUDPMulticastIP;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 230 * 4)]
        public Byte[] pbUnused;
    }
    [StructLayout(LayoutKind.Sequential, Size = 924)]
    public struct C2000_E210TU_SETTING
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String m_IpAddr;     // 目标IP地址
        public Int32 m_nStartPort;  // 目标端口
        public Int32 m_nPortCount;  // com口个数
        /// <summary>
        /// These 852 bytes follow the 64-byte ANSI address and two 4-byte ints, so the total is
        /// also 924, the same as C2000_E210U_SETTING.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 213 * 4)]
        public Byte[] pbUnused;
    }
}
