/*
 * Checks that each setting struct marshals to the native block size and byte offsets a native
 * setting library call would receive. RoundTrip writes the struct into unmanaged memory, copies
 * the raw bytes out and reads the struct back, so each test can check both the bytes and what
 * survives the trip. Text reads ASCII at a given offset, and Filled gives a recognisable byte
 * pattern for trailing arrays. Every test builds its own values, and RoundTrip frees its block
 * before returning.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Xunit;

namespace SettingInCSharpE210.Tests
{
    public class MarshalLayoutTests
    {
        // Marshals the struct to native memory as P/Invoke would, returns that block's bytes and
        // the struct read back from it.
        static (byte[] block, T back) RoundTrip<T>(T value) where T : struct
        {
            // Marshal.SizeOf gives the native size from the marshaling attributes, which is the
            // size StructureToPtr writes, not the managed size.
            int size = Marshal.SizeOf<T>();
            IntPtr ptr = Marshal.AllocHGlobal(size);
            try
            {
                // Passing false skips freeing old contents; with true, the fresh uninitialised
                // block's bytes would be treated as pointers to free.
                Marshal.StructureToPtr(value, ptr, false);
                var block = new byte[size];
                // Copies the bytes out while the block is still allocated, because the finally
                // below frees it.
                Marshal.Copy(ptr, block, 0, size);
                return (block, Marshal.PtrToStructure<T>(ptr));
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
        }

        /// <summary>
        /// Reads exactly length bytes, so a check like Text(block, 48, 4) ignores the terminator
        /// and any padding after it.
        /// </summary>
        static string Text(byte[] block, int offset, int length) => Encoding.ASCII.GetString(block, offset, length);

        /// <summary>
        /// Filled(3) is {1, 2, 3}; the byte cast wraps, so index 256 would give 0.
        /// </summary>
        static byte[] Filled(int length) => Enumerable.Range(1, length).Select(i => (byte)i).ToArray();

        [Fact]
        public void DeviceInfoSearchRecord()
        {
            // strMAC has 25 characters, more than its 20-byte field holds.
            var info = new DEVICEINFO { strMAC = "00-11-22-33-44-55-66-7788", strIP = "127.0.0.1", dwModel = 210, dwVersion = 0x0107, strName = "E210", pbUnused = Filled(100) };
            var (block, back) = RoundTrip(info);

            // 168 bytes: MAC takes 0–19, IP starts at 20, model at 40, version at 44, name at 48,
            // and the 100 unused bytes fill 68–167.
            Assert.Equal(168, block.Length);
            Assert.Equal("127.0.0.1", Text(block, 20, 9));
            Assert.Equal(210u, BitConverter.ToUInt32(block, 40));
            Assert.Equal(0x0107u, BitConverter.ToUInt32(block, 44));
            Assert.Equal("E210", Text(block, 48, 4));
            Assert.Equal(info.pbUnused, block.Skip(68).ToArray());
            // The 20-byte MAC field keeps 19 characters plus a terminator, so byte 19 is 0 and the
            // read-back string is only the first 19 characters.
            Assert.Equal(0, block[19]);
            Assert.Equal(info.strMAC.Substring(0, 19), back.strMAC);
            Assert.Equal(info.strName, back.strName);
            Assert.Equal(info.pbUnused, back.pbUnused);
        }

        [Fact]
        public void SettingResult()
        {
            var result = new SETTING_INFO { strMAC = "00-11-22-33-44-55", strIP = "127.0.0.1", strName = "E210", nResult = -3 };
            var (block, back) = RoundTrip(result);

            // The three strings fill the first 60 bytes, and nResult is the last four.
            Assert.Equal(64, block.Length);
            Assert.Equal(-3, BitConverter.ToInt32(block, 60));
            // Struct equality compares every field, so this shows all strings and the negative
            // result come back unchanged.
            Assert.Equal(result, back);
        }

        [Fact]
        public void E232ModbusSettings()
        {
            var modbus = new E232_Modbus_Info { nModbusMode = 1, szModbusPeerName = "peer", nModbusPort = 502, nAutosendPack = 7, nDeviceID = 9 };
            var (block, back) = RoundTrip(modbus);

            Assert.Equal(80, block.Length);
            Assert.Equal(502, BitConverter.ToInt32(block, 68));
            Assert.Equal(9u, BitConverter.ToUInt32(block, 76));
            Assert.Equal(modbus, back);
        }

        [Fact]
        public void ModbusSettingsWithAddressTable()
        {
            // Each entry is marshaled on its own and the bytes are concatenated, giving 256 × 3 =
            // 768 bytes in native form.
            var table = Enumerable.Range(0, 256)
                .SelectMany(i => RoundTrip(new Modbus_AddressTable { nCom = (byte)(i % 4), nAddr485 = (byte)i, nModbus_Type = 0 }).block)
                .ToArray();
            var modbus = new ModbusInfo { szModbusPeerName = "peer", AddressTable = table, nLowerDeviceCom = 2 };
            var (block, back) = RoundTrip(modbus);

            Assert.Equal(852, block.Length);
            Assert.Equal(768, table.Length);
            // Entry 255 starts at 80 + 765 = 845; its second byte is nAddr485, which is 255.
            Assert.Equal(255, block[80 + 3 * 255 + 1]);
            Assert.Equal(table, block.Skip(80).Take(768).ToArray());
            // The table ends at 80 + 768 = 848, where nLowerDeviceCom is a 4-byte int, making 852
            // in all.
            Assert.Equal(2, BitConverter.ToInt32(block, 848));
            Assert.Equal(table, back.AddressTable);
        }

        [Fact]
        public void SerialPortSocketStatus()
        {
            var status = new C2000SOCKETSTATUS { szPeerName = "host", ipCurPeerAddr = "127.0.0.1", m_nFrameID = 77, pbUnused = Filled(180) };
            var (block, back) = RoundTrip(status);

            // 316 = 136 bytes of fields plus 180 unused bytes starting at 136, just after the
            // frame ID at 132.
            Assert.Equal(316, block.Length);
            Assert.Equal("host", Text(block, 16, 4));
            Assert.Equal("127.0.0.1", Text(block, 92, 9));
            Assert.Equal(77u, BitConverter.ToUInt32(block, 132));
            Assert.Equal(status.pbUnused, block.Skip(136).ToArray());
            Assert.Equal(status.ipCurPeerAddr, back.ipCurPeerAddr);
            Assert.Equal(status.pbUnused, back.pbUnused);
        }

        [Fact]
        public void SocketTargets()
        {
            var (portBlock, port) = RoundTrip(new IP_PORT_SOCKETSETTING { m_dwIp = 0x0100007F, m_nPort = 4001 });
            var (rangeBlock, range) = RoundTrip(new IP_RANG_SOCKETSETTING { m_dwIpStart = 0x0100007F, m_dwIPCount = 4, m_nPort = 4001 });

            Assert.Equal(8, portBlock.Length);
            // The single-target port is read as 16 bits at offset 4, while the range's port below
            // is read as 32 bits at offset 8.
            Assert.Equal(4001, BitConverter.ToUInt16(portBlock, 4));
            Assert.Equal(4001, port.m_nPort);
            Assert.Equal(12, rangeBlock.Length);
            Assert.Equal(4001u, BitConverter.ToUInt32(rangeBlock, 8));
            Assert.Equal(4u, range.m_dwIPCount);
        }

        [Fact]
        public void E210SettingBlocks()
        {
            var (udpBlock, udp) = RoundTrip(new C2000_E210U_SETTING { nUDPMulticastIP = 0x010000E0, pbUnused = new byte[920] });
            var target = new C2000_E210TU_SETTING { m_IpAddr = "127.0.0.1", m_nStartPort = 4001, m_nPortCount = 8, pbUnused = new byte[852] };
            var (block, back) = RoundTrip(target);

            Assert.Equal(924, udpBlock.Length);
            Assert.Equal(0x010000E0, udp.nUDPMulticastIP);
            // 924 − 852 = 72 bytes of fields, with start port at 64 and port count at 68.
            Assert.Equal(924, block.Length);
            Assert.Equal(4001, BitConverter.ToInt32(block, 64));
            Assert.Equal(8, BitConverter.ToInt32(block, 68));
            Assert.Equal(target.m_IpAddr, back.m_IpAddr);
        }

        [Fact]
        public void M208Blocks()
        {
            var device = new M208_V1_7 { m_cServerName = "server", m_cName = "M208", m_nSubDeviceCount = 1, pbUnused = new byte[896] };
            var sub = new M208_V1_7_SubDevice { m_cName = "AI", m_nBtl = 9600, m_nHeadTimeout = 100, m_nTimeout = 50, pbUnused = new byte[988] };
            var (deviceBlock, deviceBack) = RoundTrip(device);
            var (subBlock, subBack) = RoundTrip(sub);

            // Both M208 blocks are 1024 bytes: 896 unused bytes leave 128 for device fields, and
            // the sub-device's 988 leave 36, ending with 16-bit timeouts at 32 and 34.
            Assert.Equal(1024, deviceBlock.Length);
            Assert.Equal("M208", Text(deviceBlock, 104, 4));
            Assert.Equal(1u, BitConverter.ToUInt32(deviceBlock, 124));
            Assert.Equal(device.m_cName, deviceBack.m_cName);
            Assert.Equal(1024, subBlock.Length);
            Assert.Equal(9600u, BitConverter.ToUInt32(subBlock, 24));
            Assert.Equal(100, BitConverter.ToUInt16(subBlock, 32));
            Assert.Equal(50, BitConverter.ToUInt16(subBlock, 34));
            Assert.Equal(sub.m_nTimeout, subBack.m_nTimeout);
        }
    }
}
