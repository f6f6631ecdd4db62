/*
 * Destroys this object at load unless the running platform belongs to the chosen group; in the
 * Windows editor every object is kept.
 */
using UnityEngine;

public enum DeviceType{
    IPhonePlayer,
    Android,
    WebPlayer,
    AndroidOrIPhone,
    Mobile
}

[System.Serializable]
public class DeviceFilter : MonoBehaviour {
    public DeviceType type;
    public void Awake() {
        print(Application.platform);
        // Returning early keeps every filtered object present while testing in the Windows editor.
        if(Application.platform == RuntimePlatform.WindowsEditor)
        return;
        switch(type){
            case DeviceType.IPhonePlayer:
            if(Application.platform != RuntimePlatform.IPhonePlayer)
            Destroy(gameObject);
            break;
            case DeviceType.Android:
            if(Application.platform != RuntimePlatform.Android)
            Destroy(gameObject);
            break;
            case DeviceType.WebPlayer:
            if(Application.platform != RuntimePlatform.OSXWebPlayer && Application.platform != RuntimePlatform.WindowsWebPlayer)
            Destroy(gameObject);
            break;
            case DeviceType.AndroidOrIPhone:
            if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
            Destroy(gameObject);
            break;
            case DeviceType.Mobile:
            // Mobile also admits MetroPlayerARM beyond Android and iPhone.
            if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.MetroPlayerARM)
            Destroy(gameObject);
            break;
        }
    }
}
