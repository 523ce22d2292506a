/*
 * Moves the local player between three spawn points named Kid, Lion and Fountain using three sets
 * of buttons. Start binds each button to OnButtonClick, passing its set's spawn point as the
 * source and the button's GameObject name as the destination key. OnButtonClick gives the chosen
 * destination's buttons the selected sprite and the rest normal ones, then activates the depth
 * boxes of the other two spots and deactivates the chosen one's. Teleport then shifts the player
 * while keeping its offset from the source spawn.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniRx.Triggers;
using UniRx;

public class TeleporterRenveza : MonoBehaviour {

	/// <summary>
	/// Buttons in this set teleport relative to _SpawnKid.
	/// </summary>
	[Header("Kids Teleporter")]	
	public GameObject _DepthBoxKid;
	public GameObject _SpawnKid;
    public Button _BtnKid_01;
    public Button _BtnLion_01;
    public Button _BtnFountain_01;

    /// <summary>
    /// Buttons in this set teleport relative to _SpawnLion.
    /// </summary>
    [Header("Lion Teleporter")]
    public GameObject _DepthBoxLion;
    public GameObject _SpawnLion;
    public Button _BtnKid_02;
    public Button _BtnLion_02;
    public Button _BtnFountain_02;

    /// <summary>
    /// Buttons in this set teleport relative to _SpawnFountain.
    /// </summary>
    [Header("Fountain Teleporter")]
    public GameObject _DepthBoxFountain;
    public GameObject _SpawnFountain;
    public Button _BtnKid_03;
    public Button _BtnLion_03;
    public Button _BtnFountain_03;

    /// <summary>
    /// Each pair holds a normal sprite and a sprite for the chosen destination. OnButtonClick
    /// applies them to every button of the matching kind.
    /// </summary>
    [Header("Kid Sprites")]
    public Sprite _Kid;
    public Sprite _KidSelect;

    [Header("Lion Sprites")]
    public Sprite _Lion;
    public Sprite _LionSelect;

    [Header("Fountain Sprites")]
    public Sprite _Fountain;
    public Sprite _FountainSelect;

    Vector3 offset = new Vector3(0f, 0.9f, 0f);

    // Use this for initialization
    void Start() {

        // A button left unassigned gets no subscription. The null checks throughout let any of the
        // nine buttons be missing.
        if (_BtnKid_01 != null)
        {
            // The button's GameObject name, not its field, picks the destination, so renaming a
            // button in the scene changes where it sends the player.
            _BtnKid_01.OnClickAsObservable().Subscribe(x =>
            {
                OnButtonClick(_SpawnKid, _BtnKid_01.name);
            });
        }

        if (_BtnLion_01 != null)
        {
            _BtnLion_01.OnClickAsObservable().Subscribe(x =>
            {
                OnButtonClick(_SpawnKid, _BtnLion_01.name);
            });
        }

        if (_BtnFountain_01 != null)
        {
            _BtnFountain_01.OnClickAsObservable().Subscribe(x =>
            {
                OnButtonClick(_SpawnKid, _BtnFountain_01.name);
            });
        }

        if (_BtnKid_02 != null)
        {
            _BtnKid_02.OnClickAsObservable().Subscribe(x =>
            {
                OnButtonClick(_SpawnLion, _BtnKid_02.name);
            });
        }

        if (_BtnLion_02 != null)
        {
            _BtnLion_02.OnClickAsObservable().Subscribe(x =>
            {
                OnButtonClick(_SpawnLion, _BtnLion_02.name);
            });
        }

        if (_BtnFountain_02 != null)
        {
            _BtnFountain_02.OnClickAsObservable().Subscribe(x =>
            {
                OnButtonClick(_SpawnLion, _BtnFountain_02.name);
            });
        }

        if (_BtnKid_03 != null)
        {
            _BtnKid_03.OnClickAsObservable().Subscribe(x =>
            {
                OnButtonClick(_SpawnFountain, _BtnKid_03.name);
            });
        }

        if (_BtnLion_03 != null)
        {
            _BtnLion_03.OnClickAsObservable().Subscribe(x =>
            {
                OnButtonClick(_SpawnFountain, _BtnLion_03.name);
            });
        }

        if (_BtnFountain_03 != null)
        {
            _BtnFountain_03.OnClickAsObservable().Subscribe(x =>
            {
                OnButtonClick(_SpawnFountain, _BtnFountain_03.name);
            });
        }

        // This starting state matches a Fountain selection: the Fountain box is off and the other
        // two are on.
        if (_DepthBoxKid != null) {
			_DepthBoxKid.SetActive (true);
		}
		if (_DepthBoxLion != null) {
			_DepthBoxLion.SetActive (true);
        }
        if (_DepthBoxFountain != null)
        {
            _DepthBoxFountain.SetActive(false);
        }
    }

    void Update() {

    }

	/// <summary>
	/// name must be exactly Fountain, Lion or Kid. Any other value falls through the switch and
	/// nothing changes. Each case sets all nine sprites and all three boxes, so the result doesn't
	/// depend on the previous choice.
	/// </summary>
	public void OnButtonClick(GameObject SourcePoint, string name){

		switch (name) {

		case "Fountain":

            if (_BtnFountain_01 != null)
            {
                _BtnFountain_01.GetComponent<Image>().sprite = _FountainSelect;
            }

            if (_BtnFountain_02 != null)
            {
                _BtnFountain_02.GetComponent<Image>().sprite = _FountainSelect;
            }

            if (_BtnFountain_03 != null)
            {
                _BtnFountain_03.GetComponent<Image>().sprite = _FountainSelect;
            }

            if (_BtnLion_01 != null)
            {
                _BtnLion_01.GetComponent<Image>().sprite = _Lion;				
			}
            if (_BtnLion_02 != null)
            {
                _BtnLion_02.GetComponent<Image>().sprite = _Lion;
            }
            if (_BtnLion_03 != null)
            {
                _BtnLion_03.GetComponent<Image>().sprite = _Lion;
            }

            if (_BtnKid_01 != null) {
				_BtnKid_01.GetComponent<Image> ().sprite = _Kid;				
			}
            if (_BtnKid_02 != null)
            {
                _BtnKid_02.GetComponent<Image>().sprite = _Kid;
            }
            if (_BtnKid_03 != null)
            {
                _BtnKid_03.GetComponent<Image>().sprite = _Kid;
            }

			// Only the destination's depth box is turned off; the other two stay on.
			if (_DepthBoxKid != null) {
				_DepthBoxKid.SetActive (true);
			}

			if (_DepthBoxLion != null) {
				_DepthBoxLion.SetActive (true);
			}
            if (_DepthBoxFountain != null)
            {
                _DepthBoxFountain.SetActive(false);
            }

            // The source is the spawn of the clicked button's set and the destination is the
            // Fountain spawn. Choosing the spot the set belongs to gives a zero shift.
            Teleport (SourcePoint, _SpawnFountain);
			
            break;

		// The Lion case: Lion buttons are marked, the Lion box is turned off, and the Fountain and
		// Kid boxes are turned on.
		case "Lion":

            if (_BtnFountain_01 != null)
            {
                _BtnFountain_01.GetComponent<Image>().sprite = _Fountain;

            }
            if (_BtnFountain_02 != null)
            {
                _BtnFountain_02.GetComponent<Image>().sprite = _Fountain;
            }
            if (_BtnFountain_03 != null)
            {
                _BtnFountain_03.GetComponent<Image>().sprite = _Fountain;
            }

            if (_BtnLion_01 != null)
            {
                _BtnLion_01.GetComponent<Image>().sprite = _LionSelect;				
			}
            if (_BtnLion_02 != null)
            {
                _BtnLion_02.GetComponent<Image>().sprite = _LionSelect;
            }
            if (_BtnLion_03 != null)
            {
                _BtnLion_03.GetComponent<Image>().sprite = _LionSelect;
            }

            if (_BtnKid_01 != null) {
				_BtnKid_01.GetComponent<Image> ().sprite = _Kid;				
			}
            if (_BtnKid_02 != null)
            {
                _BtnKid_02.GetComponent<Image>().sprite = _Kid;
            }
            if (_BtnKid_03 != null)
            {
                _BtnKid_03.GetComponent<Image>().sprite = _Kid;
            }

            if (_DepthBoxKid != null) {
				_DepthBoxKid.SetActive (true);
			}

			if (_DepthBoxLion != null) {
				_DepthBoxLion.SetActive (false);
			}
            if (_DepthBoxFountain != null)
            {
                _DepthBoxFountain.SetActive(true);
            }
            
            Teleport (SourcePoint, _SpawnLion);

            break;

		// The Kid case: Kid buttons are marked, the Kid box is turned off, the other two are
		// turned on, and the player moves to _SpawnKid.
		case "Kid":

            if (_BtnFountain_01 != null)
            {
                _BtnFountain_01.GetComponent<Image>().sprite = _Fountain;

            }
            if (_BtnFountain_02 != null)
            {
                _BtnFountain_02.GetComponent<Image>().sprite = _Fountain;
            }
            if (_BtnFountain_03 != null)
            {
                _BtnFountain_03.GetComponent<Image>().sprite = _Fountain;
            }

            if (_BtnLion_01 != null)
            {
                _BtnLion_01.GetComponent<Image>().sprite = _Lion;				
			}
            if (_BtnLion_02 != null)
            {
                _BtnLion_02.GetComponent<Image>().sprite = _Lion;
            }
            if (_BtnLion_03 != null)
            {
                _BtnLion_03.GetComponent<Image>().sprite = _Lion;
            }

            if (_BtnKid_01 != null) {
				_BtnKid_01.GetComponent<Image> ().sprite = _KidSelect;				
			}
            if (_BtnKid_02 != null)
            {
                _BtnKid_02.GetComponent<Image>().sprite = _KidSelect;
            }
            if (_BtnKid_03 != null)
            {
                _BtnKid_03.GetComponent<Image>().sprite = _KidSelect;
            }

            if (_DepthBoxKid != null) {
				_DepthBoxKid.SetActive (false);
			}

			if (_DepthBoxLion != null) {
				_DepthBoxLion.SetActive (true);
			}
            if (_DepthBoxFountain != null)
            {
                _DepthBoxFountain.SetActive(true);
            }

            Teleport (SourcePoint, _SpawnKid);
			
            break;
		}
	}

	void Teleport(GameObject SourcePoint, GameObject DestPoint){

		// This is view ID 1 in the local player's block of 1000; for example, player 3 gives 3001.
		// Teleport relies on the player object owning that view.
		int targetId = PhotonNetwork.player.ID * 1000 + 1;
		
		PhotonView playerView = PhotonView.Find (targetId);

		// The player's position relative to the source spawn is re-applied at the destination. A
		// player at (12,0,5) with the source at (10,0,0) and the destination at (0,0,20) ends up
		// at (2,0,25).
		offset = playerView.gameObject.transform.position - SourcePoint.transform.position;
		// Only the transform is set; no rigidbody or network call is made here.
		playerView.gameObject.transform.position = DestPoint.transform.position + offset;

        // Calls CloseAll on the presenter board mode when an instance exists. If there is none,
        // only the teleport happens.
        if (PrideRel.PresenterHoloBoardMode.Instance != null)
            PrideRel.PresenterHoloBoardMode.Instance.CloseAll ();
	}
}
