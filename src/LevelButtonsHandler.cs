/*
 * Shows a level button as locked or unlocked from a saved progress count each time the button is
 * enabled. It also offers an editor menu command that fills its fields from child objects. Both
 * image sets are hidden first, then exactly one set is shown.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelButtonsHandler : MonoBehaviour
{
    private Transform myTransform;
    private Button myButton;

    public int LevelBtnId;
    public GameObject[] ImgsBtnLock;
    public GameObject[] ImgsBtnUnlock;

    private void Awake()
    {
        myTransform = this.transform;
        myButton = this.GetComponent<Button>();

        HideAllChildImages();
    }

    private void OnEnable()
    {
        CheckLevelButtonStatus();
    }

    private void CheckLevelButtonStatus()
    {
        HideAllChildImages();

        // The key is the active scene's name plus a suffix, and with no saved value GetInt gives
        // 0. Buttons with ids up to and including the count open: a count of 3 unlocks ids 0 to 3
        // and locks 4 onward.
        int totalLvlsUnlocked = PlayerPrefs.GetInt(SceneManager.GetActiveScene().name + "TotalLevelsUnlocked");

        if (LevelBtnId < totalLvlsUnlocked)
        {
            for(int i = 0; i < ImgsBtnUnlock.Length; i++)
            {
                ImgsBtnUnlock[i].SetActive(true);
            }
            myButton.interactable = true;
        }
        else if(LevelBtnId == totalLvlsUnlocked)
        {
			for (int i = 0; i < ImgsBtnUnlock.Length; i++)
			{
				ImgsBtnUnlock[i].SetActive(true);
			}
			myButton.interactable = true;
		}
        else
        {
			for (int i = 0; i < ImgsBtnLock.Length;i++)
			{
				ImgsBtnLock[i].SetActive(true);
			}
			myButton.interactable = false;
        }
    }

    private void HideAllChildImages()
    {
        for (int i = 0; i < ImgsBtnLock.Length; i++)
        {
            ImgsBtnLock[i].SetActive(false);
        }
        for (int i = 0; i < ImgsBtnUnlock.Length; i++)
        {
            ImgsBtnUnlock[i].SetActive(false);
        }
    }

    [ContextMenu("GetInspectorData")]
    private void GetInspectorData()
    {
        if(LevelBtnId <= 0)
        {
            // An id of 0 or less is replaced by the button's position among its siblings.
            LevelBtnId = this.transform.GetSiblingIndex();
        }
        
       if(ImgsBtnLock.Length <= 0)
        {
            ImgsBtnLock = new GameObject[1];
        }
        
        for (int i = 0; i < ImgsBtnLock.Length; i++)
        {
            ImgsBtnLock[i] = this.transform.Find("Img_Lock").gameObject;
        }

        if (ImgsBtnUnlock.Length <= 0)
        {
            ImgsBtnUnlock = new GameObject[2];
        }

        // Only slots 0 and 1 are filled, from children with the names shown, and any extra slots
        // keep their values. A missing child makes Find return null, and the .gameObject access
        // then throws.
        for (int i = 0; i < ImgsBtnUnlock.Length; i++)
        {
            if(i == 0)
            { 
                ImgsBtnUnlock[i] = this.transform.Find("Img_Level").gameObject;
            }
            else if(i == 1)
			{
				ImgsBtnUnlock[i] = this.transform.Find("TextMeshPro Text").gameObject;
			}
        }
    }
}
