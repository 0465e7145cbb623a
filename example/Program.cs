using System;
using System.Runtime.InteropServices;
using SettingInCSharpE210;

// Fills a device search record and an M208 V1.7 block with one sub-device, marshals each to the
// native block a setting library call would receive, and prints what is read back from it.
var info = new DEVICEINFO { strMAC = "00-11-22-33-44-55", strIP = "127.0.0.1", dwModel = 210, dwVersion = 0x0107, strName = "E210", pbUnused = new byte[100] };
var device = new M208_V1_7 { m_dwIP = 0x0100007F, m_dwPort = 4001, m_cServerName = "server", m_cName = "M208", m_nSubDeviceCount = 1, pbUnused = new byte[224 * 4] };
var sub = new M208_V1_7_SubDevice { m_wModel = 17, m_nAddress = 1, m_cName = "AI", m_nBtl = 9600, m_nHeadTimeout = 100, m_nTimeout = 50, pbUnused = new byte[247 * 4] };

info = ToNativeAndBack(info);
Console.WriteLine($"  MAC {info.strMAC}, IP {info.strIP}, model {info.dwModel}, version 0x{info.dwVersion:X4}, name {info.strName}");
device = ToNativeAndBack(device);
Console.WriteLine($"  name {device.m_cName}, server {device.m_cServerName}, port {device.m_dwPort}, sub-devices {device.m_nSubDeviceCount}");
sub = ToNativeAndBack(sub);
Console.WriteLine($"  model {sub.m_wModel}, address {sub.m_nAddress}, name {sub.m_cName}, baud {sub.m_nBtl}, timeouts {sub.m_nHeadTimeout}/{sub.m_nTimeout}");

static T ToNativeAndBack<T>(T value) where T : struct
{
    int size = Marshal.SizeOf<T>();
    IntPtr block = Marshal.AllocHGlobal(size);
    try
    {
        Marshal.StructureToPtr(value, block, false);
        Console.WriteLine($"{typeof(T).Name}: {size} bytes");
        return Marshal.PtrToStructure<T>(block);
    }
    finally
    {
        Marshal.FreeHGlobal(block);
    }
}
