/*
 * Holds the per-match part of a station configuration: IDs, mode and option values plus one
 * embedded SingleRateCfg, packed and unpacked as a fixed run of 4+4+1+4 = 13 bytes followed by the
 * rate entry. There are no version-gated fields of its own; cutVer is normalized and checked, then
 * passed unchanged to the nested rate entry.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
    ///SingleStationGameCfg Version: 133
    public class SingleStationGameCfg
    {
        public static readonly uint BASEVERSION = 110;
        public static readonly uint CURRVERSION = 133;

        public uint dwStationID;
        public uint dwBossID;
        public byte bIsDFMode;
        public uint dwEnableOpts;
        /// <summary>
        /// Allocated once by the constructor and refilled in place by construct and unpack.
        /// </summary>
        public SingleRateCfg stRateCfg;

        public SingleStationGameCfg()
        {
            stRateCfg = new SingleRateCfg();
        }

        /// <summary>
        /// Zeroes the four scalars, then resets the rate entry and returns its result.
        /// </summary>
        public TdrError.ErrorType construct()
        {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;

            dwStationID = 0;
            dwBossID = 0;
            bIsDFMode = 0;
            dwEnableOpts = 0;
            ret = stRateCfg.construct();

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            return ret;
        }

        /// <summary>
        /// Writes the 13-byte header in declaration order, then lets the rate entry append itself.
        /// The first failing write stops the pack and returns its error code.
        /// </summary>
        public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
        {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;

            // A cutVer of 0 or above 133 becomes 133 before the rate entry sees it, so the child
            // never gets 0 from here.
            if ((0 == cutVer) || (CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            ret = destBuf.writeUInt32((uint)(dwStationID));

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = destBuf.writeUInt32((uint)(dwBossID));

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = destBuf.writeUInt8((byte)(bIsDFMode));

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = destBuf.writeUInt32((uint)(dwEnableOpts));

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            // The rate entry comes last, so its size does not affect the header offsets.
            ret = stRateCfg.pack(ref destBuf, cutVer);

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            return ret;
        }

        /// <summary>
        /// Reads fields in the same order pack wrote them; the cutVer rules are the same as in
        /// pack.
        /// </summary>
        public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
        {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;

            if ((0 == cutVer) || (CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            ret = srcBuf.readUInt32(ref dwStationID);

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readUInt32(ref dwBossID);

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readUInt8(ref bIsDFMode);

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readUInt32(ref dwEnableOpts);

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            // Any error from the rate entry is returned as is, after the header fields are already
            // filled.
            ret = stRateCfg.unpack(ref srcBuf, cutVer);

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            return ret;
        }
    }
}
