/*
 * Carries a data version, a list of up to 100 SingleStationCfg entries and, from schema version
 * 134, a DataVersion block, and converts them to and from the TDR layout. The constructor
 * preallocates all 100 stations. pack and unpack handle only the first wStationNum of them, each
 * with the same cutVer. The class's own CURRVERSION is 134, one above SingleStationCfg's, so
 * packing at 134 gives the stations their 133 layout through their own clamping.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
    ///StationArray Version: 134
    public class StationArray
    {
        public static readonly uint BASEVERSION = 110;
        public static readonly uint CURRVERSION = 134;
        /// <summary>
        /// Layouts below 134 omit stClientVersion entirely.
        /// </summary>
        public static readonly uint VERSION_stClientVersion = 134;

        public uint dwVersion;
        /// <summary>
        /// Number of leading astStationCfgs entries on the wire; values above 100 are rejected.
        /// </summary>
        public ushort wStationNum;
        /// <summary>
        /// Fixed capacity of 100, allocated in the constructor.
        /// </summary>
        public SingleStationCfg[] astStationCfgs;//[100]
        public DataVersion stClientVersion;

        public StationArray()
        {
            int i = 0;
            astStationCfgs = new SingleStationCfg[(int)(100)];

            for (i = 0; i < 100; i++)
            {
                astStationCfgs[i] = new SingleStationCfg();
            }

            stClientVersion = new DataVersion();
        }

        /// <summary>
        /// Resets both scalars and all 100 stations, not just the first wStationNum, then
        /// stClientVersion; the first child error is returned at once.
        /// </summary>
        public TdrError.ErrorType construct()
        {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            int i = 0;

            dwVersion = 0;
            wStationNum = 0;
            for (i = 0; i < 100; ++i)
            {
                ret = astStationCfgs[i].construct();

                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }
            ret = stClientVersion.construct();

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            return ret;
        }

        public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
        {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            int i = 0;

            if ((0 == cutVer) || (CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            ret = destBuf.writeUInt32((uint)(dwVersion));

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = destBuf.writeUInt16((ushort)(wStationNum));

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            // The count is written before this check, so a value above 100 returns
            // TDR_ERR_REFER_SURPASS_COUNT after two header fields are already in destBuf.
            if (100 < wStationNum)
            {
                return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
            }
            for (i = 0; i < wStationNum; ++i)
            {
                // Each station receives this method's normalized cutVer, which it clamps again to
                // its own range.
                ret = astStationCfgs[i].pack(ref destBuf, cutVer);

                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }
            // The version block is appended only for layout 134 and up.
            if (VERSION_stClientVersion <= cutVer)
            {
                ret = stClientVersion.pack(ref destBuf, cutVer);

                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }

            return ret;
        }

        public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
        {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            int i = 0;

            if ((0 == cutVer) || (CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            ret = srcBuf.readUInt32(ref dwVersion);

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readUInt16(ref wStationNum);

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            // Checked before the loop, so at most the 100 preallocated stations are indexed;
            // entries past wStationNum keep their prior values.
            if (100 < wStationNum)
            {
                return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
            }
            for (i = 0; i < wStationNum; ++i)
            {
                ret = astStationCfgs[i].unpack(ref srcBuf, cutVer);

                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }
            if (VERSION_stClientVersion <= cutVer)
            {
                ret = stClientVersion.unpack(ref srcBuf, cutVer);

                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }
            else
            {
                // For older layouts the block is reset instead of read, so it never carries over
                // values from an earlier unpack.
                ret = stClientVersion.construct();

                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }

            return ret;
        }
    }
}
