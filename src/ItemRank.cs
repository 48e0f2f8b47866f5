/*
 * Holds rank row widgets and a property that reads ssPlayerInfo.Instance on first use and caches
 * it; Start and Update are empty.
 */
using UnityEngine;

public class ItemRank : MonoBehaviour {
    ssPlayerInfo     _playerInfo = null;
    public UILabel	 rank;
	public UITexture portrait;
	public UILabel	 nickName;
	public UILabel   score;

    private ssPlayerInfo playerInfo
    {
    	get {
        	if( _playerInfo == null ) {
            	_playerInfo = ssPlayerInfo.Instance;
            }
            return _playerInfo;
        }
    }

	void Start () {
	}
	
	void Update () {
	}

}
