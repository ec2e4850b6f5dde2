/*
 * Captures a block of screen pixels at the end of a frame, either to size and place an on-screen
 * preview image or, when Space is pressed, to save it as a PNG named after the finish's world and
 * level. Both coroutines put a temporary RenderTexture of the configured size on the camera, read
 * pixels from an origin given by the rectangle field over that size, and then release the texture.
 * Update starts ViewPreview again on every frame while Preview stays true.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace MelsaVo
{
    public class LevelPreviewMaker : MonoBehaviour
    {
        #region References
        private WaitForEndOfFrame frameEnd = new WaitForEndOfFrame();
        #endregion

        #region Variables
        /// <summary>
        /// Set in Awake, so the last instance to wake is the one Instance returns.
        /// </summary>
        private static LevelPreviewMaker instance;

        [Space(10)]
        [SerializeField]
        private Camera camera;

        [Space(10)]
        [SerializeField]
        private Vector2 rectangle;
        [Space(10)]
        [SerializeField]
        private Vector2 size;

        [Space(10)]
        [SerializeField]
        private Finish finish;

        public bool Preview;
        public Image imagePreview;
        public static LevelPreviewMaker Instance { get => instance; set => instance = value; }

        #endregion

        #region Temporary Variables
        private RenderTexture previousTargetTexture;
        #endregion




        #region Unity
        private void Awake()
        {
            instance = this;
        }

        // Update is called once per frame
        public void Update()
        {
            if (Preview)
            {
                imagePreview.gameObject.SetActive(true);
                StartCoroutine(ViewPreview());
            }
            else
            {
                imagePreview.gameObject.SetActive(false);
            }

            if (Input.GetKeyDown(KeyCode.Space))
            {
                StartCoroutine(TakePreview());
            }
        }
        #endregion

        #region ViewPreview
        public IEnumerator ViewPreview()
        {
            yield return frameEnd;
            previousTargetTexture = camera.targetTexture;
            // Example: size (512, 288) and rectangle (100, 40) give a 512 by 288 target and a read
            // that starts at pixel (100, 40).
            camera.targetTexture = RenderTexture.GetTemporary((int)size.x, (int)size.y, 16);

            RenderTexture tempRenderTexture = camera.targetTexture;
            Texture2D fullImageTakenTexture = new Texture2D(tempRenderTexture.width, tempRenderTexture.height, TextureFormat.RGB24, false);


            Rect rect = new Rect((int)rectangle.x, (int)rectangle.y, tempRenderTexture.width, tempRenderTexture.height);
            // Waiting for the end of the frame lets ReadPixels run after rendering for that frame
            // has finished.
            fullImageTakenTexture.ReadPixels(rect, 0, 0);

            imagePreview.transform.localPosition = rectangle;
            imagePreview.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(tempRenderTexture.width, tempRenderTexture.height);

            RenderTexture.ReleaseTemporary(tempRenderTexture);
            // The camera gets back whatever target it had before this coroutine ran.
            camera.targetTexture = previousTargetTexture;
            Destroy(fullImageTakenTexture);
        }


        #endregion

        #region TakePreview
        public IEnumerator TakePreview()
        {
            yield return frameEnd;
            camera.targetTexture = RenderTexture.GetTemporary((int)size.x, (int)size.y, 16);

            RenderTexture tempRenderTexture = camera.targetTexture;
            Texture2D fullImageTakenTexture = new Texture2D(tempRenderTexture.width, tempRenderTexture.height, TextureFormat.RGB24, false);


            Rect rect = new Rect((int)rectangle.x, (int)rectangle.y, tempRenderTexture.width, tempRenderTexture.height);
            fullImageTakenTexture.ReadPixels(rect, 0, 0);

            byte[] bytes = fullImageTakenTexture.EncodeToPNG();
            Destroy(fullImageTakenTexture);
            // For World 2 and Level 5 this writes "Level 5.png" under "Resources/Level
            // Preview/World 2" in the data folder. File.WriteAllBytes does not create folders, so
            // that folder must already exist.
            File.WriteAllBytes(Application.dataPath + "/Resources/Level Preview/World " + finish.World.ToString() + "/Level " + finish.Level.ToString() + ".png", bytes);

            Debug.Log("Saved: /Resources/Level Preview/World " + finish.World.ToString() + "/Level " + finish.Level.ToString() + ".png");

            RenderTexture.ReleaseTemporary(tempRenderTexture);
            // Unlike ViewPreview, this leaves the camera with no target texture, so it renders to
            // the screen afterwards.
            camera.targetTexture = null;
        }
        #endregion

    }
}
