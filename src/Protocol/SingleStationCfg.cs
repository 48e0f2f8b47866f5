/*
 * Holds one station's configuration and converts it to and from the TDR binary layout, where some
 * fields appear on the wire only from a given schema version. The constructor allocates the
 * fixed-size byte arrays and four SingleRateCfg entries once, and construct resets values in
 * place. pack and unpack walk the fields in the same order: normalize cutVer, then the fixed
 * header, the length-prefixed C strings, the counted rate array and the version-gated tail.
 * Because the data records nothing about which optional fields it holds, both sides must use the
 * same cutVer, and any field change must touch both methods. Each method returns the first
 * TdrError code other than TDR_NO_ERROR that it meets.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
    ///SingleStationCfg Version: 133
    public class SingleStationCfg
    {
        /// <summary>
        /// Lowest cut version accepted; pack and unpack turn any smaller non-zero cutVer into
        /// TDR_ERR_CUTVER_TOO_SMALL before touching a buffer.
        /// </summary>
        public static readonly uint BASEVERSION = 110;
        /// <summary>
        /// Stands in for a cutVer of 0 or one above it, so a caller passing 134 gets the 133
        /// layout.
        /// </summary>
        public static readonly uint CURRVERSION = 133;
        /// <summary>
        /// Each VERSION_ value is the first cut version whose layout carries that field. With
        /// cutVer 120, szTrackName (113) and szDesc (117) are present, while szFailTips and
        /// bFailButton (126) and wDialogID2 and wDialogID3 (128) are left out.
        /// </summary>
        public static readonly uint VERSION_szTrackName = 113;
        public static readonly uint VERSION_szDesc = 117;
        public static readonly uint VERSION_szFailTips = 126;
        public static readonly uint VERSION_bFailButton = 126;
        public static readonly uint VERSION_wDialogID2 = 128;
        public static readonly uint VERSION_wDialogID3 = 128;

        public uint dwStationID;
        public ushort wPictureID;
        public ushort wDialogID;
        public int iPosX;
        public int iPosY;
        /// <summary>
        /// NUL-terminated byte string; the array length set in the constructor is the largest
        /// prefixed size unpack accepts, terminator included.
        /// </summary>
        public byte[] szTrackName;
        public byte[] szTitle;
        public uint dwBossID;
        public byte bIsDFMode;
        public uint dwVehicleID;
        public uint dwEnableOpts;
        public ushort wKeyNum;
        /// <summary>
        /// Count of leading astRateCfgs entries that go on the wire; pack and unpack both reject
        /// values above 4.
        /// </summary>
        public byte bRateNum;
        /// <summary>
        /// Always holds four preallocated entries, whatever bRateNum says.
        /// </summary>
        public SingleRateCfg[] astRateCfgs;//[4]
        public byte[] szDesc;
        public byte[] szFailTips;/**<杯赛失败弹出的tips*/
        public byte bFailButton;/**<杯赛失败时是否显示退出按钮0不显示1显示*/
        public ushort wDialogID2;
        public ushort wDialogID3;

        /// <summary>
        /// Allocates every array and nested object that construct, pack and unpack index, so those
        /// methods never allocate. The sizes here (32 and 128) set the string limits that pack and
        /// unpack enforce.
        /// </summary>
        public SingleStationCfg()
        {
            int i = 0;
            szTrackName = new byte[(int)(32)];
            szTitle = new byte[(int)(128)];
            astRateCfgs = new SingleRateCfg[(int)(4)];

            for (i = 0; i < 4; i++)
            {
                astRateCfgs[i] = new SingleRateCfg();
            }

            szDesc = new byte[(int)(128)];
            szFailTips = new byte[(int)(128)];
        }

        /// <summary>
        /// Resets the numeric fields and the four rate entries in place; the byte-array strings
        /// keep their contents. If a rate entry fails, its error is returned at once and
        /// bFailButton, wDialogID2 and wDialogID3 are not reset.
        /// </summary>
        public TdrError.ErrorType construct()
        {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            int i = 0;

            dwStationID = 0;
            wPictureID = 0;
            wDialogID = 0;
            iPosX = 0;
            iPosY = 0;
            dwBossID = 0;
            bIsDFMode = 0;
            dwVehicleID = 0;
            dwEnableOpts = 0;
            wKeyNum = 0;
            bRateNum = 0;
            for (i = 0; i < 4; ++i)
            {
                ret = astRateCfgs[i].construct();

                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }
            bFailButton = 0;
            wDialogID2 = 0;
            wDialogID3 = 0;

            return ret;
        }

        /// <summary>
        /// Appends this station to destBuf in the layout chosen by cutVer. The fixed header before
        /// the first string is 16 bytes (4+2+2+4+4). If a step fails, whatever was already appended
        /// stays in destBuf.
        /// </summary>
        public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
        {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            int i = 0;
            int iCurrUsedSize = 0;
            int iOldUsedSize = 0;

            // 0 means latest. Both 0 and anything above 133 become 133, and the rate entries
            // receive that normalized value.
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
            ret = destBuf.writeUInt16((ushort)(wPictureID));

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = destBuf.writeUInt16((ushort)(wDialogID));

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = destBuf.writeInt32((int)(iPosX));

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = destBuf.writeInt32((int)(iPosY));

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            // Each string is a 4-byte length, then the characters, then one zero byte. The slot is
            // reserved first because the length is known only after writing; it is then filled in
            // at the offset saved before reserve. For "abc" the prefix is 4: three characters plus
            // the zero.
            if (VERSION_szTrackName <= cutVer)
            {
                iOldUsedSize = destBuf.getUsedSize();
                ret = destBuf.reserve(4);

                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                iCurrUsedSize = destBuf.getUsedSize();
                // A length of 32 or more is refused, so the characters plus terminator fit the
                // 32-byte array that unpack reads into.
                int tmpLen = TdrTypeUtil.cstrlen(szTrackName);
                if (tmpLen >= 32)
                {
                    // string to long error
                    return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
                }
                ret = destBuf.writeCString(szTrackName, tmpLen);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                ret = destBuf.writeUInt8(0);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                // Measured from the end of the reserved slot, so the 4-byte prefix does not count
                // itself.
                uint homVarSize = (uint)destBuf.getUsedSize() - (uint)iCurrUsedSize;
                ret = destBuf.writeUInt32(homVarSize, iOldUsedSize);

                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }
            // szTitle has no version gate and is present in every layout from 110 up; same prefix
            // scheme, with a 128-byte limit.
            iOldUsedSize = destBuf.getUsedSize();
            ret = destBuf.reserve(4);

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            iCurrUsedSize = destBuf.getUsedSize();
            int tmpLen_1 = TdrTypeUtil.cstrlen(szTitle);
            if (tmpLen_1 >= 128)
            {
                // string to long error
                return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
            }
            ret = destBuf.writeCString(szTitle, tmpLen_1);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = destBuf.writeUInt8(0);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            uint homVarSize_1 = (uint)destBuf.getUsedSize() - (uint)iCurrUsedSize;
            ret = destBuf.writeUInt32(homVarSize_1, iOldUsedSize);

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            // Six fixed scalars follow the title: 4+1+4+4+2+1 = 16 bytes, ending with the rate
            // count.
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
            ret = destBuf.writeUInt32((uint)(dwVehicleID));

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = destBuf.writeUInt32((uint)(dwEnableOpts));

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = destBuf.writeUInt16((ushort)(wKeyNum));

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = destBuf.writeUInt8((byte)(bRateNum));

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            // A count above 4 ends the pack with TDR_ERR_REFER_SURPASS_COUNT. The count byte has
            // already been written at this point.
            if (4 < bRateNum)
            {
                return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
            }
            // Only the first bRateNum entries are written. Each packs itself with the same cutVer,
            // so its own version gates follow this layout.
            for (i = 0; i < bRateNum; ++i)
            {
                ret = astRateCfgs[i].pack(ref destBuf, cutVer);

                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }
            // Same prefix scheme as szTrackName, limited to 128 bytes, present from version 117.
            if (VERSION_szDesc <= cutVer)
            {
                iOldUsedSize = destBuf.getUsedSize();
                ret = destBuf.reserve(4);

                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                iCurrUsedSize = destBuf.getUsedSize();
                int tmpLen_2 = TdrTypeUtil.cstrlen(szDesc);
                if (tmpLen_2 >= 128)
                {
                    // string to long error
                    return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
                }
                ret = destBuf.writeCString(szDesc, tmpLen_2);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                ret = destBuf.writeUInt8(0);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                uint homVarSize_2 = (uint)destBuf.getUsedSize() - (uint)iCurrUsedSize;
                ret = destBuf.writeUInt32(homVarSize_2, iOldUsedSize);

                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }
            // Present from version 126, same 128-byte limit.
            if (VERSION_szFailTips <= cutVer)
            {
                iOldUsedSize = destBuf.getUsedSize();
                ret = destBuf.reserve(4);

                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                iCurrUsedSize = destBuf.getUsedSize();
                int tmpLen_3 = TdrTypeUtil.cstrlen(szFailTips);
                if (tmpLen_3 >= 128)
                {
                    // string to long error
                    return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
                }
                ret = destBuf.writeCString(szFailTips, tmpLen_3);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                ret = destBuf.writeUInt8(0);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                uint homVarSize_3 = (uint)destBuf.getUsedSize() - (uint)iCurrUsedSize;
                ret = destBuf.writeUInt32(homVarSize_3, iOldUsedSize);

                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }
            // The trailing scalars are appended only for newer layouts and always in this order:
            // one byte, then two 2-byte IDs.
            if (VERSION_bFailButton <= cutVer)
            {
                ret = destBuf.writeUInt8((byte)(bFailButton));

                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }
            if (VERSION_wDialogID2 <= cutVer)
            {
                ret = destBuf.writeUInt16((ushort)(wDialogID2));

                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }
            if (VERSION_wDialogID3 <= cutVer)
            {
                ret = destBuf.writeUInt16((ushort)(wDialogID3));

                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }

            return ret;
        }

        /// <summary>
        /// Fills this object from srcBuf using the layout for cutVer. That cutVer must equal the
        /// one given to pack; otherwise optional fields are read from the wrong bytes and the reads
        /// fail or give shifted values.
        /// </summary>
        public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
        {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            int i = 0;

            // Normalized exactly as in pack, so a 0 on both sides selects the same 133 layout.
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
            ret = srcBuf.readUInt16(ref wPictureID);

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readUInt16(ref wDialogID);

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readInt32(ref iPosX);

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readInt32(ref iPosY);

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            if (VERSION_szTrackName <= cutVer)
            {
                uint homVarSize = 0;
                // The 4-byte prefix written by pack; it counts the characters plus the terminator.
                ret = srcBuf.readUInt32(ref homVarSize);

                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                // A prefix claiming more bytes than remain in srcBuf fails here, before any string
                // byte is read.
                if ((int)homVarSize > srcBuf.getLeftSize())
                {
                    return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
                }
                // A prefix above 32 would overrun the array; a prefix of 0 fails next, since it
                // leaves no room for the terminator.
                if ((int)homVarSize > szTrackName.GetLength(0))
                {
                    return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
                }
                if ((uint)1 > homVarSize)
                {
                    return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
                }
                // Reads exactly homVarSize bytes into the fixed array.
                ret = srcBuf.readCString(ref szTrackName, (int)homVarSize);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                // The last byte read must be the terminator.
                if ((uint)szTrackName[homVarSize - 1] != 0)
                {
                    return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
                }
                // No earlier zero may appear either. With a prefix of 4, "abc\0" gives cstrlen 3 +
                // 1 = 4 and passes, while "a\0c\0" gives 1 + 1 = 2 and fails with
                // TDR_ERR_STR_LEN_CONFLICT.
                int tmpLen = TdrTypeUtil.cstrlen(szTrackName) + 1;
                if (homVarSize != tmpLen)
                {
                    return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
                }
            } // szTrackName
            // szTitle is read in every layout and gets the same four checks against its 128-byte
            // array.
            uint homVarSize_1 = 0;
            ret = srcBuf.readUInt32(ref homVarSize_1);

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            if ((int)homVarSize_1 > srcBuf.getLeftSize())
            {
                return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
            }
            if ((int)homVarSize_1 > szTitle.GetLength(0))
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
            }
            if ((uint)1 > homVarSize_1)
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
            }
            ret = srcBuf.readCString(ref szTitle, (int)homVarSize_1);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            if ((uint)szTitle[homVarSize_1 - 1] != 0)
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
            }
            int tmpLen_1 = TdrTypeUtil.cstrlen(szTitle) + 1;
            if (homVarSize_1 != tmpLen_1)
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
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
            ret = srcBuf.readUInt32(ref dwVehicleID);

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readUInt32(ref dwEnableOpts);

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readUInt16(ref wKeyNum);

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readUInt8(ref bRateNum);

            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            // Checked before the loop, so only the four preallocated entries can be indexed.
            if (4 < bRateNum)
            {
                return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
            }
            // Only the first bRateNum entries are refilled; the rest keep their prior values.
            for (i = 0; i < bRateNum; ++i)
            {
                ret = astRateCfgs[i].unpack(ref srcBuf, cutVer);

                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }
            // Read only when the layout holds it; for cutVer below 117 the stream goes straight on
            // to the next gated field.
            if (VERSION_szDesc <= cutVer)
            {
                uint homVarSize_2 = 0;
                ret = srcBuf.readUInt32(ref homVarSize_2);

                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                if ((int)homVarSize_2 > srcBuf.getLeftSize())
                {
                    return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
                }
                if ((int)homVarSize_2 > szDesc.GetLength(0))
                {
                    return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
                }
                if ((uint)1 > homVarSize_2)
                {
                    return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
                }
                ret = srcBuf.readCString(ref szDesc, (int)homVarSize_2);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                if ((uint)szDesc[homVarSize_2 - 1] != 0)
                {
                    return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
                }
                int tmpLen_2 = TdrTypeUtil.cstrlen(szDesc) + 1;
                if (homVarSize_2 != tmpLen_2)
                {
                    return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
                }
            } // szDesc
            // Present from version 126; the checks match those for the other strings.
            if (VERSION_szFailTips <= cutVer)
            {
                uint homVarSize_3 = 0;
                ret = srcBuf.readUInt32(ref homVarSize_3);

                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                if ((int)homVarSize_3 > srcBuf.getLeftSize())
                {
                    return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
                }
                if ((int)homVarSize_3 > szFailTips.GetLength(0))
                {
                    return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
                }
                if ((uint)1 > homVarSize_3)
                {
                    return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
                }
                ret = srcBuf.readCString(ref szFailTips, (int)homVarSize_3);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                if ((uint)szFailTips[homVarSize_3 - 1] != 0)
                {
                    return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
                }
                int tmpLen_3 = TdrTypeUtil.cstrlen(szFailTips) + 1;
                if (homVarSize_3 != tmpLen_3)
                {
                    return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
                }
            } // szFailTips
            if (VERSION_bFailButton <= cutVer)
            {
                ret = srcBuf.readUInt8(ref bFailButton);

                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            } // bFailButton
            else
            {
                // When the layout predates the field it is set to 0, so the object does not carry
                // over a value from an earlier unpack.
                bFailButton = 0;
            }
            if (VERSION_wDialogID2 <= cutVer)
            {
                ret = srcBuf.readUInt16(ref wDialogID2);

                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            } // wDialogID2
            else
            {
                // Same reset as bFailButton for layouts before 128; wDialogID3 below follows the
                // same rule.
                wDialogID2 = 0;
            }
            if (VERSION_wDialogID3 <= cutVer)
            {
                ret = srcBuf.readUInt16(ref wDialogID3);

                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            } // wDialogID3
            else
            {
                wDialogID3 = 0;
            }

            return ret;
        }
    }
}
