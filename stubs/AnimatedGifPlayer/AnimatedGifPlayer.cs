// Stand-in for the AnimatedGifPlayer component (OldMoatGames.AnimatedGifPlayer) that plays a GIF on
// a RawImage. Written from src/AppPromoButton.cs and AppPromoTransform/AppPromoCanvas: Init reads
// FileName (a URL, or a path under StreamingAssets) through WWW; once it has arrived, GifTexture is
// a blank texture of the image's size, shown on the object's RawImage, and OnReady is raised.
// Nothing is decoded or animated.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace OldMoatGames
{
    public class AnimatedGifPlayer : MonoBehaviour
    {
        public string FileName = "";
        public bool AutoPlay = true;

        public Texture2D GifTexture { get; private set; }

        public event Action OnReady;

        public void Init()
        {
            StartCoroutine(Load());
        }

        IEnumerator Load()
        {
            string url = FileName.Contains("://") ? FileName : "file://" + Application.streamingAssetsPath + "/" + FileName;
            WWW www = new WWW(url);
            yield return www;
            if (www.error != null)
            {
                Debug.Log("[gif] " + url + ": " + www.error);
                yield break;
            }
            GifTexture = new Texture2D(www.texture.width, www.texture.height);
            RawImage image = GetComponent<RawImage>();
            if (image != null)
                image.texture = GifTexture;
            if (OnReady != null)
                OnReady();
        }
    }
}
