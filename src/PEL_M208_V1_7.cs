/*
 * Declares two native-layout records, a device configuration and a per-sub-device setting, each
 * ending in an unused block that brings it to the same total size.
 */
using System;
using System.Runtime.InteropServices;

namespace SettingInCSharpE210
{
    public struct M208_V1_7
    {
        public UInt32 m_dwPassword;
        public UInt32 m_dwIP;
        public UInt32 m_dwPort;
        public UInt32 m_dwNetMask;
        public UInt32 m_dwGateway;
        public UInt32 m_bDhcp;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string m_cServerName;
        public UInt32 m_dwServerPort;
        public UInt32 m_dwDns;
        public UInt32 m_dwWorkMode;
        public UInt32 m_bAutoSend;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string m_cName;
        public UInt32 m_nSubDeviceCount;
        /// <summary>
        /// These 896 bytes follow 24+64+16+20+4 = 128 bytes of fields, so with ANSI strings the
        /// record marshals to 1024 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 224 * 4)]
        public Byte[] pbUnused;
    };

    public struct M208_V1_7_SubDevice
    {
        public UInt16 m_wModel;                 //模块ID编号
        public UInt16 m_nAddress;               //模块ID或地址（除AI,AO外的模块有效）
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string m_cName;
        public UInt32 m_nBtl;
        public Byte m_nSjw;
        public Byte m_nJyfs;
        public Byte m_nTzw;
        public Byte m_Unused;
        public UInt16 m_nHeadTimeout;           //包头超时
        public UInt16 m_nTimeout;               //包间超时
        /// <summary>
        /// These 988 bytes follow 36 bytes of fields, which again makes 1024 in total, matching
        /// M208_V1_7.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 247 * 4)]
        public Byte[] pbUnused;
    };
}
