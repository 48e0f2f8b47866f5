/*
 * The player's mecha. Init attaches wing models and pets, then defers to the base. Sideways
 * movement comes from arrow keys, on-screen buttons or drags and is clamped to x between -12 and
 * 12. Collisions trade collision damage with enemies and trigger pickups. On death it either loads
 * a scene or shows the result window. EnableNo2 and DisableNo2 switch between near-total defense
 * with shooting off for the mecha and its pets, and normal play; both spawn a nuclear bomb. Number
 * keys in Update change weapon 0's visibility and level.
 */
using System;
using UnityEngine;

public class dfPlayerMecha : dfMecha
{
    [Serializable]
    public class PetInfo
    {
        public Transform PetSocket;
        [NonSerialized]
        public dfPlayerPet PetMecha;
    }

    private const float SideDistance = 12.0f;
    private const float MoveFactor = 35.0f;
    public float ButtonMoveFactor = 20.0f;

    public Transform LeftWingSocket;
    public Transform RightWingSocket;
    public PetInfo[] PetSocket;

    private float InputDeltaMove = 0.0f;
    private IntCrypto GetScore = new IntCrypto(0);


    public ssObjectPool BombObject = null;
    private uint TestBulletLevel = 1;
    	
	public override void Init ()
	{
        ssUtil.InstantiateResource("Weapon/WingRight", Vector3.zero, Quaternion.identity, Vector3.one, LeftWingSocket);
        ssUtil.InstantiateResource("Weapon/WingRight", Vector3.zero, Quaternion.identity, Vector3.one, RightWingSocket);

        for (int i = 0; i < PetSocket.Length; ++i)
        {
            GameObject pet = ssUtil.InstantiateResource("PlayerMecha/PlayerPet", Vector3.zero, Quaternion.identity, Vector3.one, PetSocket[i].PetSocket);
            if(pet != null)
            {
                // PetMecha stays null if the pet resource fails to instantiate.
                PetSocket[i].PetMecha = pet.GetComponent<dfPlayerPet>();
            }
        }

		base.Init ();
	}

    protected override void Awake()
    {
        base.Awake();
        // The button states are static, so they are cleared when a new player wakes.
        dfLButton.Pressed = false;
        dfRButton.Pressed = false;
    }

    protected override bool ProcessHit(int Index, CollisionBehaviour hitTarget, ref Vector3 distance, CollisionBehaviour.EFace face)
    {
        dfEnemyMecha mecha = hitTarget as dfEnemyMecha;
        dfPickupItem pickupItem = hitTarget as dfPickupItem;
        if (mecha != null)
        {
            // Each side takes the other's COLLISIONDAMAGE.
            mecha.UpdateHP(COLLISIONDAMAGE);
            UpdateHP(mecha.COLLISIONDAMAGE);
        }
        if(pickupItem != null)
        {
            pickupItem.PickedupByPlayer();
        }

        return true;
    }

    protected override CollisionBehaviour.EColliderGroup MoveSweepGroupMask
    {
        get { return (CollisionBehaviour.EColliderGroup.EnemyMecha 
            | CollisionBehaviour.EColliderGroup.EnemyBullet
            | CollisionBehaviour.EColliderGroup.PickupItem
            | CollisionBehaviour.EColliderGroup.NormalObstacle);}
    }

    protected override bool CalcMoveDelta()
    {
        float deltaTime = Time.deltaTime;

        // When both directions are held, left wins.
        if(Input.GetKey(KeyCode.LeftArrow) || dfLButton.Pressed)
        {
            // At 50 frames per second, ButtonMoveFactor 20 moves 0.4 units per frame.
            InputDeltaMove -= ButtonMoveFactor * deltaTime;
        }
        else if(Input.GetKey(KeyCode.RightArrow) || dfRButton.Pressed)
        {
            InputDeltaMove += ButtonMoveFactor * deltaTime;
        }

        if (Mathf.Abs(InputDeltaMove) > 0.0f)
        {
            // At x 11.8 with input +0.4, the clamp yields 12, so MoveDelta.x is only 0.2.
            float NowMove = Mathf.Clamp((CachedTM.position.x + InputDeltaMove), -SideDistance, SideDistance);
            MoveDelta.x = NowMove - CachedTM.position.x;
            MoveDelta.y = MoveDelta.z = 0.0f;
            // Input is consumed here, so a drag delta is applied only once.
            InputDeltaMove = 0.0f;
            return true;
        }
        return false;
    }

	protected override void	PostDestory()
	{
        base.PostDestory();

        // Level 0 loads scene index 16; any other level disables this component and spawns the
        // result window.
        if (ssGame.Instance.GameLevelID == 0)
        {
            Application.LoadLevel(16);
        }
        else
        {
            this.enabled = false;

            // the viewable result window
            GameObject obj = GameObject.Instantiate(Resources.Load("UI/Normal/ViewGameEnd"), new Vector3(10, -100, 0), Quaternion.identity) as GameObject;
            ViewGameEnd script = obj.GetComponent<ViewGameEnd>();
            if (script != null)
            {
                script.SetGameEndMode(ssPlayerInfo.m_RaceMode);
            }
        }
	}


    protected override void Update()
    {
        base.Update();

        // N and M show and hide weapon 0; K and L raise and lower its level, never below 1.
        if (Input.GetKeyUp(KeyCode.N))
        {
            weaponController.ShowWeapon(0);
        }
        if (Input.GetKeyUp(KeyCode.M))
        {
            weaponController.HideWeapon(0);
        }
        
        if (Input.GetKeyUp(KeyCode.K))
        {
            weaponController.SetWeaponLevel(0, (TestBulletLevel += 1));
            Debug.Log("TestBulletLevel" + TestBulletLevel);
        }
        if (Input.GetKeyUp(KeyCode.L))
        {
            if (TestBulletLevel > 1)
            {
                weaponController.SetWeaponLevel(0, (TestBulletLevel -= 1));
            }
            Debug.Log("TestBulletLevel" + TestBulletLevel);
        }
    }

    public void EnableNo2()
    {
        // Any hit of 10000 or less now deals nothing in UpdateHP.
        DEFEND = 10000.0f;

        if (BombObject != null)
        {
            // The bomb is parented to the player; DisableNo2 spawns one too.
            BombObject.AllocEx<dfNuclearBomb>(Vector3.zero, Quaternion.identity, new Vector3(1.0f,1.0f,1.0f), CachedTM);
        }

        bShoot = false;
        for(int i = 0; i < PetSocket.Length; ++i)
        {
            PetSocket[i].PetMecha.SHOOTENABLE = false;
        }

    }
    public void DisableNo2()
    {
        DEFEND = 0.0f;
        if (BombObject != null)
        {
            BombObject.AllocEx<dfNuclearBomb>(Vector3.zero, Quaternion.identity, new Vector3(1.0f, 1.0f, 1.0f), CachedTM);
        }

        bShoot = true;
        for (int i = 0; i < PetSocket.Length; ++i)
        {
            PetSocket[i].PetMecha.SHOOTENABLE = true;
        }
    
    }

    void OnDrag(Vector2 delta)
    {
        // Replaces rather than adds. A 100-pixel drag on a 1000-pixel-wide screen sets 3.5 units,
        // and held buttons then add to that in CalcMoveDelta.
        InputDeltaMove = delta.x / Screen.width * MoveFactor;
    }

    public int	GETSCORE
    {
        get { return GetScore.Value; }
        set { GetScore.Value = value; }
    }
};
