using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Player selection menu. Used to change the looks of a player from 3 user defined textures.
/// </summary>
public class PlayerSelectionMenu : MonoBehaviour {
    /// <summary>
    /// Buttons of textures. The first child of each button is shown while its texture is locked.
    /// </summary>
    public GameObject[] textureButtons;
    /// <summary>
    /// Unlock now button for rewarded video
    /// </summary>
    public GameObject unlockNowButton;
    /// <summary>
    /// Texture changing button sprites.
    /// </summary>
    public Sprite[] selectedSprites;
    public Sprite[] unSelectedSprites;
    /// <summary>
    /// Texture of a 3d object
    /// </summary>
    public Texture[] playerTextures;
    /// <summary>
    /// Current material on which preview happens.
    /// </summary>
    public Material playerMaterial;
    public Renderer playerRnederer;
    /// <summary>
    /// Selected texture.
    /// </summary>
    int selectedTexture;

    void Start()
    {
        SetButtonsStatus();
        // Starts the preview from the shared material's texture, which SetButtonsStatus has just
        // set to the saved selection.
        playerRnederer.material.mainTexture = playerMaterial.mainTexture;
    }

    public void BackButton()
    {
        GlobalAudioPlayer.PlaySFX("ClickSound");
        
        // Puts back the saved texture, since browsing can leave a locked skin showing on the
        // preview and the shared material.
        playerRnederer.material.mainTexture = playerTextures[UserPrefs.selectedTexture];
        playerMaterial.mainTexture = playerTextures[UserPrefs.selectedTexture];
        UserPrefs.Save();
        MenuManager.Instance.InstantiateMenu(GameManager.GameState.MAINMENU);
        Destroy(gameObject); 
    }

    public void UnlockNow()
    {
        MenuManager.Instance.InstantiatePopup(MenuManager.PopupName.UnlockTexture);
    }

    private void SetButtonsStatus()
    {
        selectedTexture = UserPrefs.selectedTexture;
        for (int i = 0; i < textureButtons.Length; i++)
        {
            // The first child is the lock overlay, shown only while the texture at the same index
            // is locked.
            textureButtons[i].transform.GetChild(0).gameObject.SetActive(!UserPrefs.playerTexturesUnlock[i]);
        }
        playerRnederer.material.mainTexture = playerTextures[UserPrefs.selectedTexture];
        playerMaterial.mainTexture = playerTextures[UserPrefs.selectedTexture];
        textureButtons[UserPrefs.selectedTexture].GetComponent<Image>().sprite = selectedSprites[UserPrefs.selectedTexture];

    }

    /// <summary>
    /// Runs on buttons to get individual texture updates.
    /// </summary>
    /// <param name="index"> Button index. </param>
    public void ButtonSelect(int index)
    {
        // Locked textures are previewed but never saved as the selection; the unlock button
        // appears only for them.
        if (UserPrefs.playerTexturesUnlock[index])
        {
            UserPrefs.selectedTexture = index;
        }

        playerMaterial.mainTexture = playerTextures[index];

        playerRnederer.material.mainTexture = playerTextures[index];
        unlockNowButton.SetActive(!UserPrefs.playerTexturesUnlock[index]);
        // Resets the sprite of the previously highlighted button before moving the highlight, so
        // only one button shows as selected.
        textureButtons[selectedTexture].GetComponent<Image>().sprite = unSelectedSprites[selectedTexture];
        selectedTexture = index;
        textureButtons[selectedTexture].GetComponent<Image>().sprite = selectedSprites[selectedTexture];
        GlobalAudioPlayer.PlaySFX("ClickSound");
    }

    private void ResetSelectedSprite()
    {
        for (int i = 0; i < textureButtons.Length; i++)
        {
            textureButtons[i].GetComponent<Image>().sprite = unSelectedSprites[i];
        }
        textureButtons[selectedTexture].GetComponent<Image>().sprite = selectedSprites[selectedTexture];
    }


    public void UnlockTextureAfterRewardedVideo()
    {
        // selectedTexture holds the last previewed index, which is the locked texture whose unlock
        // button started the video; selecting it again now saves it because it is unlocked.
        UserPrefs.playerTexturesUnlock[selectedTexture] = true;
        ButtonSelect(selectedTexture);
        SetButtonsStatus();
    }

}
