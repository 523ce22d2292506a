/*
 * Downloads a per-player logo image and shows it on this avatar's mesh, but only when hosted on
 * Photon Cloud. The owner's "AvatarLogo" custom property supplies the URL. If the download fails
 * the coroutine stops silently. Otherwise a copy of AvatarLogo, carrying the image as its detail
 * texture, fills the renderer's second material slot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActorLogo : MonoBehaviour {

    public Material AvatarLogo;
    private Material AvatarLogoPerso;

    IEnumerator Start()
    {
        if (PhotonNetwork.PhotonServerSettings.HostType == ServerSettings.HostingOption.PhotonCloud)
        {
            Texture2D tex = new Texture2D(2, 2);

            string url = (string) transform.root.GetComponent<PhotonView>().owner.customProperties["AvatarLogo"];
            Debug.Log("AvatarLogo: " + url); 
            WWW www = new WWW(url);
            yield return www;
            if (www.error != null)
                yield break;
            www.LoadImageIntoTexture(tex);
            AvatarLogoPerso = new Material(AvatarLogo);
            // materials returns a copy of the array, so the slot is replaced on the copy and the
            // whole array is assigned back.
            Material[] materials = gameObject.GetComponent<SkinnedMeshRenderer>().materials;
            materials[1] = AvatarLogoPerso;
            gameObject.GetComponent<SkinnedMeshRenderer>().materials = materials;
            gameObject.GetComponent<SkinnedMeshRenderer>().materials[1].EnableKeyword("_DETAIL_MULX2");
            gameObject.GetComponent<SkinnedMeshRenderer>().materials[1].SetTexture("_DetailAlbedoMap", tex);
        }
      
    }

    // Update is called once per frame
    void Update () {
	
	}
}
