/*
 * Holds a count of collided cars, up to ten per-car records and a total damage value, and converts
 * them to and from a TDR buffer. The constructor fills all ten array slots, so pack and unpack can
 * index entries without null checks. Both methods first settle the version, then handle the count,
 * the counted entries and the total in the same order, and stop at the first non-success code.
 */
using System.Runtime.CompilerServices;

namespace Protocol
{
    public class CollisionCarStatistics
    {
        public uint dwCollisionCarNum;
        /// <summary>
        /// Always holds ten entries, but only the first dwCollisionCarNum of them are written or
        /// read.
        /// </summary>
        public SpecialCollisionCarInfo[] astSpecialCollisionCarInfo;
        public uint dwTotalDamange;


        public CollisionCarStatistics()
        {
            astSpecialCollisionCarInfo = new SpecialCollisionCarInfo[10];
            
            for (int i = 0; i < 10; i++) {
                astSpecialCollisionCarInfo[i] = new SpecialCollisionCarInfo();
            }

        }


        /// <summary>
        /// Both versions are 92, so after clamping, 92 is the only version that passes the check.
        /// </summary>
        public static readonly uint BASEVERSION = 92; 
        public static readonly uint CURRVERSION = 92; 


        /// <summary>
        /// Does nothing and always reports success.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType construct()
        {
            tsf4g_tdr_csharp.TdrError.ErrorType ret = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
            return ret;
        }


        public tsf4g_tdr_csharp.TdrError.ErrorType pack(ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint	cutVer)
        {
            tsf4g_tdr_csharp.TdrError.ErrorType ret = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

            // A cutVer of 0 or above 92 becomes 92; for example, 100 becomes 92, while 91 fails
            // the check below.
            if (0 == cutVer || CURRVERSION < cutVer) {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            
            ret = destBuf.writeUInt32(	dwCollisionCarNum);
        	if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

        	// Ten is the array length, so this bound keeps astSpecialCollisionCarInfo[i] within
        	// range.
        	if( 10 < dwCollisionCarNum)
        	{
        		return	tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
        	}
        	for(int i=0; i<(uint)dwCollisionCarNum; ++i)
        	{
        	    ret = astSpecialCollisionCarInfo[i].pack(ref destBuf, cutVer);
        		if( tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
        	    {
        		    return ret;  	
        	    }
        	}
        	
            // The total comes after the variable-length list, so readers find it only after
            // consuming exactly dwCollisionCarNum entries.
            ret = destBuf.writeUInt32(	dwTotalDamange);
        	if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            return ret;
        }


        public tsf4g_tdr_csharp.TdrError.ErrorType unpack(ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer)
        {
            tsf4g_tdr_csharp.TdrError.ErrorType ret = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

            if (0 == cutVer || CURRVERSION < cutVer) {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            
            ret = srcBuf.readUInt32(ref dwCollisionCarNum);
        	if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

        	// The count is checked before the loop, so bad input cannot index past the array;
        	// slots beyond the count keep their earlier contents.
        	if( 10 < dwCollisionCarNum)
        	{
        		return	tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
        	}
        	for (int i=0; i<(uint)dwCollisionCarNum; ++i )
        	{
        	    ret = astSpecialCollisionCarInfo[i].unpack(ref srcBuf, cutVer);
        		if( tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
        	    {
        		    return ret;  	
        	    }
        	}
        	
            ret = srcBuf.readUInt32(ref dwTotalDamange);
        	if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            return ret;
        }
    }
}
