/*
 * Wraps a StationArray with a 4-byte header and records the packed cut version in that header, so
 * unpack takes its layout from the data instead of from the caller. pack writes dwVersion, packs
 * the array, then overwrites the header with cutVer. unpack reads that leading value first, checks
 * it against 119 to 134 and uses it as the cut version for the whole array.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
    ///StationArrayHolder Version: 134
    public class StationArrayHolder
    {
        /// <summary>
        /// Higher than StationArray's 110, so layouts 110 to 118 cannot be packed or unpacked
        /// through this wrapper.
        /// </summary>
        public static readonly uint BASEVERSION = 119;
        public static readonly uint CURRVERSION = 134;

        public uint dwVersion;
        public StationArray stData;

        public StationArrayHolder()
        {
            stData = new StationArray();
        }

        public TdrError.ErrorType construct()
        {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;

            dwVersion = 0;
            ret = stData.construct();

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            return ret;
        }

        /// <summary>
        /// cutVer defaults to 0, which selects 134. A cutVer of 115 returns
        /// TDR_ERR_CUTVER_TOO_SMALL before anything is written.
        /// </summary>
        public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer = 0)
        {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            int iBegin = 0;

            if ((0 == cutVer) || (CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_CONFILICT;
            }

            // Start of the 4-byte header, kept so it can be overwritten once the array is packed.
            iBegin = destBuf.getUsedSize();
            ret = destBuf.writeUInt32((uint)(dwVersion));

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = stData.pack(ref destBuf, cutVer);

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            // Replaces the dwVersion written above with the cut version, so the header on the wire
            // holds the layout number, not the field's value.
            ret = destBuf.writeUInt32(cutVer, iBegin);

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            return ret;
        }

        /// <summary>
        /// The cutVer argument is not used; the layout comes from the data.
        /// </summary>
        public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer = 0)
        {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            uint dwNetVersion = 0;

            // The offset overload reads the leading 4 bytes at the current position; pack stored
            // the cut version there.
            ret = srcBuf.readUInt32(ref dwNetVersion, srcBuf.getUsedSize());
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            // A header outside 119 to 134 fails with TDR_ERR_NET_CUTVER_INVALID before the array
            // is read.
            if ((BASEVERSION > dwNetVersion) || (CURRVERSION < dwNetVersion))
            {
                return TdrError.ErrorType.TDR_ERR_NET_CUTVER_INVALID;
            }

            if (BASEVERSION > dwNetVersion)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_CONFILICT;
            }
            // From here the array and every station inside it are read with the version taken from
            // the data.
            cutVer = dwNetVersion;

            ret = srcBuf.readUInt32(ref dwVersion);

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = stData.unpack(ref srcBuf, cutVer);

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            return ret;
        }
    }
}
