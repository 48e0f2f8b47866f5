/*
 * Serializes a per-station record (a rate byte and a win count, 5 bytes on the wire) and a
 * StationInfo list of up to 100 such records behind a 2-byte count. Both classes accept only cut
 * version 110, so any cutVer of 0 or above selects the one layout.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
    ///OneStationInfo Version: 110
    public class OneStationInfo
    {
        public static readonly uint BASEVERSION = 110;
        public static readonly uint CURRVERSION = 110;

        /// <summary>
        /// Written as 1 byte followed by dwWinNum as 4 bytes, in that order.
        /// </summary>
        public byte bRateRecord;
        public uint dwWinNum;

        public OneStationInfo()
        {

        }

        /// <summary>
        /// Returns success without touching either field, so it cannot be used to clear a record.
        /// </summary>
        public TdrError.ErrorType construct()
        {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;


            return ret;
        }

        /// <summary>
        /// A cutVer of 0 or above 110 becomes 110; only values from 1 to 109 fail.
        /// </summary>
        public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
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

            ret = destBuf.writeUInt8((byte)(bRateRecord));

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = destBuf.writeUInt32((uint)(dwWinNum));

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            return ret;
        }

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

            ret = srcBuf.readUInt8(ref bRateRecord);

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readUInt32(ref dwWinNum);

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            return ret;
        }
    }

    ///StationInfo Version: 110
    public class StationInfo
    {
        public static readonly uint BASEVERSION = 110;
        public static readonly uint CURRVERSION = 110;

        /// <summary>
        /// Number of leading astStaionInfo entries on the wire, at most 100. For 3 entries the
        /// packed size is 2 + 3 × 5 = 17 bytes.
        /// </summary>
        public ushort wStationNum;
        public OneStationInfo[] astStaionInfo;//[100]

        /// <summary>
        /// Preallocates all 100 records, so pack and unpack can index any of them without
        /// allocating.
        /// </summary>
        public StationInfo()
        {
            int i = 0;
            astStaionInfo = new OneStationInfo[(int)(100)];

            for (i = 0; i < 100; i++)
            {
                astStaionInfo[i] = new OneStationInfo();
            }
        }

        /// <summary>
        /// Returns success without resetting wStationNum or any record.
        /// </summary>
        public TdrError.ErrorType construct()
        {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;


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

            ret = destBuf.writeUInt16((ushort)(wStationNum));

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            // Checked after the count is written, so a value above 100 ends the pack with
            // TDR_ERR_REFER_SURPASS_COUNT and leaves the 2-byte count in destBuf.
            if (100 < wStationNum)
            {
                return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
            }
            // Each record gets the normalized cutVer of 110.
            for (i = 0; i < wStationNum; ++i)
            {
                ret = astStaionInfo[i].pack(ref destBuf, cutVer);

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

            ret = srcBuf.readUInt16(ref wStationNum);

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            // Checked before indexing, so only the 100 preallocated records are touched.
            if (100 < wStationNum)
            {
                return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
            }
            // Records past wStationNum are not read and keep their earlier values.
            for (i = 0; i < wStationNum; ++i)
            {
                ret = astStaionInfo[i].unpack(ref srcBuf, cutVer);

                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }

            return ret;
        }
    }
}
