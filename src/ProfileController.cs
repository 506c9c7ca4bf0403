/*
 * Gets, shows and uploads avatar profile pictures. In multiplayer a picture is fetched over HTTP
 * from port 8080 of the SmartFox server's current IP, under images_profil_avatars, named after the
 * player with spaces turned into underscores. When the fetch fails, or in monoplayer, a default
 * sprite is chosen from the avatar type and gender. To set a new picture, load_photo opens a file
 * dialog and shrinks the chosen image to a 200 by 270 JPG in the temporary folder. The sprite is
 * shown, then the file is posted to the server's upload URI and deleted once read.
 */
using SimpleFileBrowser;
using Sfs2X;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class ProfileController : MonoBehaviour {

    public GameObject image_profil;
    /// <summary>
    /// Set only in Awake when the SmartFox connection is initialized; the local download and the
    /// upload both read its IP or upload URI.
    /// </summary>
    SmartFox smartFox;
    public Sprite profil_defaut_U;
    public Sprite profil_defaut_MB;
    public Sprite profil_defaut_FB;
    public Sprite profil_defaut_MJ;
    public Sprite profil_defaut_FJ;
    public Sprite profil_defaut_MN;
    public Sprite profil_defaut_FN;
    public Sprite profil_defaut_MR;
    public Sprite profil_defaut_FR;
    /// <summary>
    /// Path of the last resized picture written to the temporary folder; empty until a picture has
    /// been chosen.
    /// </summary>
    string chemin_photo = string.Empty;

    void Awake()
    {
        if (SFS2X_Connection.IsInitialized)
        {
            smartFox = SFS2X_Connection.Connection;
            // Fetches the local picture as soon as a connection exists, into the image_profil
            // field of this component.
            download_photo_localPlayer(image_profil);
        }
    }

    // Use this for initialization
    void Start ()
    {
        // The dialog only lists .jpg and .png files.
        FileBrowser.SetFilters(true, new FileBrowser.Filter[] { new FileBrowser.Filter("Images", new string[] { ".jpg", ".png" }) });
        FileBrowser.AddQuickLink("Users", @"C:\Users", null);
    }

    public void load_photo()
    {
        StartCoroutine(UploaderImageProfile());
    }

    /// <summary>
    /// In monoplayer the default sprite is set at once; otherwise a coroutine on this component
    /// fetches the picture.
    /// </summary>
    public void download_photo_localPlayer(GameObject image_profil)
    {
        if (StaticSwitches.mode_monoplayer)
        {
            Sprite sprite_profil_defaut = get_image_profil_defaut();
            image_profil.GetComponent<Image>().sprite = sprite_profil_defaut;

        }
        else
        {
            StartCoroutine(download_photo_LocalPlayer_from_server(image_profil));
        }
    }
    /// <summary>
    /// Static entry point: the coroutine runs on the MonoBehaviour passed in, so it needs no
    /// ProfileController instance.
    /// </summary>
    public static void download_photo_remotePlayer(GameObject remote, string name, MonoBehaviour instance, SmartFox smartfox)
    {
        instance.StartCoroutine(download_photo_remotePlayer_from_server(remote, name,smartfox));
    }

    IEnumerator download_photo_LocalPlayer_from_server(GameObject image_profil)
    {
        string player_name = StaticSwitches.avatarName;
        player_name = player_name.Replace(' ', '_');
        // Example: an avatar named "Red Fox" gives the file name Red_Fox, requested as Red_Fox.jpg
        // under images_profil_avatars.
        string nom_fichier_image_player = "http://" + smartFox.CurrentIp + ":8080/images_profil_avatars/" + player_name;
        string extension = ".jpg";
        string url_image_player = nom_fichier_image_player + extension;
        
        bool file_ok = false;
        WWW www = new WWW(url_image_player);
        // Yields each frame until the request ends, logging progress.
        while (!www.isDone)
        {
            Debug.Log("Download image on progress" + www.progress);
            yield return null;
        }

        if (www.error == null)
        {
            file_ok = true;
        }
        // Only the .jpg file is requested here; any error falls back to the default sprite for the
        // local avatar's type and gender.
        if (file_ok)
        {
            Texture2D textureTmp = new Texture2D(1, 1);
            //this is where the magic happens:
            www.LoadImageIntoTexture(textureTmp);
            //finally show it on the gui:

            Sprite sprite_profil = Sprite.Create(textureTmp, new Rect(0, 0, textureTmp.width, textureTmp.height), Vector2.zero);
            image_profil.GetComponent<Image>().sprite = sprite_profil;
        }
        else
        {
            Sprite sprite_profil_defaut = get_image_profil_defaut();
            image_profil.GetComponent<Image>().sprite = sprite_profil_defaut;
        }
    }

    /// <summary>
    /// With both arguments null it reads the local avatar's type and gender from StaticSwitches;
    /// otherwise it uses the given pair. Example: type "C", gender "F" gives profil_defaut_FJ. Type
    /// "A" gives profil_defaut_U for either gender. Any other type, or a gender other than "M" or
    /// "F", breaks out and ends on profil_defaut_MB.
    /// </summary>
    Sprite get_image_profil_defaut(string type = null,string genre=null)
    {
        string avatar_type;
        string avatar_genre;
        if (type == null && genre == null)
        {
            avatar_type = StaticSwitches.avatarType;
            avatar_genre = StaticSwitches.avatarGenre;
        }
        else
        {
            avatar_type = type;
            avatar_genre = genre;
        }
       
        switch (avatar_type)
        {
            case "A":
                switch (avatar_genre)
                {
                    case "M":
                        return profil_defaut_U;
                    case "F":
                        return profil_defaut_U;
                }
                break;
            case "B":
                switch (avatar_genre)
                {
                    case "M":
                        return profil_defaut_MB;
                    case "F":
                        return profil_defaut_FB;
                }
                break;
            case "C":
                switch (avatar_genre)
                {
                    case "M":
                        return profil_defaut_MJ;
                    case "F":
                        return profil_defaut_FJ;
                }
                break;
            case "D":
                switch (avatar_genre)
                {
                    case "M":
                        return profil_defaut_MN;
                    case "F":
                        return profil_defaut_FN;
                }
                break;
            case "E":
                switch (avatar_genre)
                {
                    case "M":
                        return profil_defaut_MR;
                    case "F":
                        return profil_defaut_FR;
                }
                break;
        }
        return profil_defaut_MB; //Si erreur on renvoie le viking
    }

    /// <summary>
    /// Tries the .jpg first, then the .png. On success the sprite is stored on the remote avatar's
    /// Profil_avatar, which is marked downloaded. It is also shown on an active PanelPlayerProfil
    /// with the player's name.
    /// </summary>
    static IEnumerator download_photo_remotePlayer_from_server(GameObject remote,string name,SmartFox smartfox)
    {
        string player_name = name;
        player_name = player_name.Replace(' ', '_');
        string nom_fichier_image_player = "http://"+ smartfox.CurrentIp + ":8080/images_profil_avatars/" + player_name;
       
        string extension = ".jpg";
        string url_image_player = nom_fichier_image_player + extension;
        bool file_ok = false;
        WWW www = new WWW(url_image_player);
        while (!www.isDone)
        {
            yield return null;
        }

        // A failed .jpg request is replaced by a .png request at the same path; only a failed .png
        // leaves file_ok false.
        if (www.error != null)
        {
          extension = ".png";
          url_image_player = nom_fichier_image_player + extension;
          www = new WWW(url_image_player);
           
            while (!www.isDone)
            {
                yield return null;
            }
            if (www.error == null)
            {
                file_ok = true;
            }
        }
        else
        {
            file_ok = true;
        }
        if (file_ok)
         {
            Texture2D textureTmp = new Texture2D(1, 1);
            //this is where the magic happens:
            www.LoadImageIntoTexture(textureTmp);
            //finally show it on the gui:
            Sprite sprite_profil = Sprite.Create(textureTmp, new Rect(0, 0, textureTmp.width, textureTmp.height), Vector2.zero);
            if (remote != null)
            {
                Profil_avatar pa = remote.GetComponent<Profil_avatar>();
                pa.image_profil = sprite_profil;
                pa.profil_downloade = true;
            }
            GameObject PanelPlayerProfil = GameObject.Find("PanelPlayerProfil");
            if(PanelPlayerProfil!=null&&PanelPlayerProfil.activeSelf==true)
            {
                PanelPlayerProfil.GetComponent<PicturePlayersController>().afficher_photo_profil(sprite_profil,name);
            }
         }
         else
         {
              // On failure the panel shows whatever sprite the remote avatar's Profil_avatar
              // already holds, if the panel is active.
              GameObject PanelPlayerProfil = GameObject.Find("PanelPlayerProfil");
              if (PanelPlayerProfil != null && remote != null)
              {
                 Sprite sprite_profil_defaut = remote.GetComponent<Profil_avatar>().image_profil;

                if (PanelPlayerProfil.activeSelf == true)
                  {
                     PanelPlayerProfil.GetComponent<PicturePlayersController>().afficher_photo_profil(sprite_profil_defaut, name);
                  }
                    
                }
         }

    }

    /// <summary>
    /// Static entry point for profile lists; the coroutine runs on the caller's MonoBehaviour.
    /// </summary>
    public static void download_photo_Player_list_profiles(MonoBehaviour instance, GameObject panel_image, string name, string type, string genre, SmartFox smartfox)
    {
        instance.StartCoroutine(download_photo_Player__list_profiles_from_server(panel_image, name, type, genre, smartfox));
    }
    /// <summary>
    /// Same .jpg then .png lookup as for remote players, but the result goes straight onto the
    /// given panel's Image.
    /// </summary>
    static IEnumerator download_photo_Player__list_profiles_from_server(GameObject panel_image,string name,string type,string genre,SmartFox smartfox)
    {
        string player_name = name;
        player_name = player_name.Replace(' ', '_');
        string nom_fichier_image_player = "http://" + smartfox.CurrentIp + ":8080/images_profil_avatars/" + player_name;
        string extension = ".jpg";
        string url_image_player = nom_fichier_image_player + extension;
       
        bool file_ok = false;
        WWW www = new WWW(url_image_player);
        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error != null)
        {
            extension = ".png";
            url_image_player = nom_fichier_image_player + extension;
            www = new WWW(url_image_player);

            while (!www.isDone)
            {
                yield return null;
            }
            if (www.error == null)
            {
                file_ok = true;
            }
        }
        else
        {
            file_ok = true;
        }
        if (file_ok)
        {
            Texture2D textureTmp = new Texture2D(1, 1);
            //this is where the magic happens:
            www.LoadImageIntoTexture(textureTmp);
            //finally show it on the gui:

            Sprite sprite_profil = Sprite.Create(textureTmp, new Rect(0, 0, textureTmp.width, textureTmp.height), Vector2.zero);
            panel_image.GetComponent<Image>().sprite = sprite_profil;
        }
        else
        {
            // The default sprite comes from the ProfileController on the object named
            // "InterfaceController", using the listed player's own type and gender rather than the
            // local avatar's.
            GameObject interface_controller = GameObject.Find("InterfaceController");
            Sprite sprite_profil_defaut = interface_controller.GetComponent<ProfileController>().get_image_profil_defaut(type,genre);
            panel_image.GetComponent<Image>().sprite = sprite_profil_defaut;
        }
    }

    /// <summary>
    /// Online, starts the upload; the coroutine deletes the resized local copy once it has read it.
    /// </summary>
    public void upload_photo_sur_server()
    {
        // Needs a picture path and multiplayer mode.
        if (!chemin_photo.Equals(string.Empty) && !StaticSwitches.mode_monoplayer)
        {
            string url = smartFox.HttpUploadURI;

            UploadFile(chemin_photo, url);
        }
    }



    /// <summary>
    /// Runs when the player picks a new picture. The previous resized copy is deleted first, then
    /// the dialog opens. The chosen file is resized, shown, and finally uploaded.
    /// </summary>
    IEnumerator UploaderImageProfile()
    {
        if (!chemin_photo.Equals(string.Empty))
        {
            // A file that cannot be deleted is ignored and the flow goes on.
            try
            {
                if (File.Exists(chemin_photo))
                {
                    // If file found, delete it    
                    File.Delete(chemin_photo);
                }
            }
            catch (IOException)
            {
                
            }
        }

        // Single file selection, with no starting folder given.
        yield return FileBrowser.WaitForLoadDialog(false, null, "Load File", "Load");
        // A cancelled dialog leaves no file to load.
        if (FileBrowser.Result == null)
            yield break;

            //Utilisation du nom du player à la place
            string nom_avatar = StaticSwitches.avatarName;
            // The temporary file is named after the avatar, so "Red Fox" writes Red_Fox.jpg, the
            // same name the download coroutines request.
            nom_avatar = nom_avatar.Replace(' ', '_');
            string nom_image = nom_avatar + ".jpg";

            string path = Path.GetTempPath();
            string path_image = Path.Combine(path, nom_image);

            // Writes a 200 by 270 JPG into the temporary folder, so the original and the other
            // files of its folder are left as they are.
            resize_image(FileBrowser.Result, path_image);

            // The sprite is read back from the resized JPG, so what is shown matches what will be
            // uploaded.
            Sprite image_profile_sprite = LoadNewSprite(path_image);

            image_profil.GetComponent<Image>().sprite = image_profile_sprite;

        // The profile panel is reached through the current menu controller of the object tagged
        // "GlobalInterfaceController", which differs between PC/WebGL and Android.
        GameObject interface_controller = GameObject.FindWithTag("GlobalInterfaceController");
        GlobalInterfaceController controller_Interface_menu = interface_controller.GetComponent<GlobalInterfaceController>();
        InterfaceMenuController imc = controller_Interface_menu.current_interface_controller;

        
        GameObject PanelPlayerProfil = imc.get_panel_player_profile();
        if (PanelPlayerProfil != null)
        {
            // Searches inactive children too, so the panel's picture is updated even when hidden.
            PicturePlayersController ppc = PanelPlayerProfil.GetComponentInChildren<PicturePlayersController>(true);
            ppc.afficher_photo_profil(image_profile_sprite, StaticSwitches.avatarName);
            
        }
        
        // Stored before the upload call, which reads chemin_photo; the next pick deletes this
        // file.
        chemin_photo = path_image;
        upload_photo_sur_server();
        
    }

    /// <summary>
    /// Wraps the loaded texture in a sprite with its pivot at the bottom left corner and 100 pixels
    /// per unit by default.
    /// </summary>
    Sprite LoadNewSprite(string FilePath, float PixelsPerUnit = 100.0f)
    {

        // Load a PNG or JPG image from disk to a Texture2D, assign this texture to a new sprite and return its reference

        Sprite NewSprite = null;
        Texture2D SpriteTexture = LoadTexture(FilePath);
        NewSprite = Sprite.Create(SpriteTexture, new Rect(0, 0, SpriteTexture.width, SpriteTexture.height), new Vector2(0, 0), PixelsPerUnit);

        return NewSprite;
    }

    /// <summary>
    /// Returns null when the file is missing or LoadImage rejects the data; the texture then takes
    /// the size of the decoded image.
    /// </summary>
    Texture2D LoadTexture(string FilePath)
    {

        // Load a PNG or JPG file from disk to a Texture2D
        // Returns null if load fails

        if (File.Exists(FilePath))
        {
            Texture2D Tex2D;
            byte[] FileData;

            FileData = File.ReadAllBytes(FilePath);
            Tex2D = new Texture2D(2, 2);           // Create new "empty" texture
            if (Tex2D.LoadImage(FileData))           // Load the imagedata into the texture (size is set automatically)
                return Tex2D;                 // If data = readable -> return texture
        }
        return null;                     // Return null if load failed
    }

    IEnumerator UploadFileCo(string localFileName, string uploadURL)
    {
        WWW localFile = new WWW("file:///" + localFileName);
        yield return localFile;
        // A read error ends the coroutine before anything is deleted or posted.
        if (localFile.error != null)
        {
            Debug.Log("Open file error: " + localFile.error);
            yield break; // stop the coroutine here
        }
        try
        {
            if (File.Exists(localFileName))
            {
                // If file found, delete it    
                File.Delete(localFileName);
            }
        }
        catch (IOException)
        {
            
        }
        // The bytes are already in memory here, so the deleted file is not needed for the post.
        WWWForm postForm = new WWWForm();

        postForm.AddBinaryData("theFile", localFile.bytes, Path.GetFileName(localFileName), "application/octet-stream");
        WWW upload = new WWW(uploadURL, postForm);
        yield return upload;
        if (upload.error == null)
            Debug.Log("Upload done :" + upload.text);
        else
            Debug.Log("Error during upload: " + upload.error);
    }

    /// <summary>
    /// Runs the upload as a coroutine on this component, so the component must stay active until it
    /// ends.
    /// </summary>
    void UploadFile(string localFileName, string uploadURL)
    {
        StartCoroutine(UploadFileCo(localFileName, uploadURL));
    }

    //Fonction supprimant les lignes et colonnes en trop d'une image pour la redimensionner
    private void resize_image(string path_image_source, string path_image_dest) 
    {

        // Decodes the source, samples it down to 200 by 270 with ResizeTexture and writes it as
        // JPG, whatever the source format.
        Texture2D texturetmp = LoadImageIntoTexture(path_image_source);
        Texture2D resized =  ResizeTexture(texturetmp, 200, 270);
        byte[] _pngData = resized.EncodeToJPG();
        File.WriteAllBytes(path_image_dest, _pngData);
    }


    /// <summary>
    /// Returns null when the file is missing; otherwise a texture sized by LoadImage to the decoded
    /// image.
    /// </summary>
    public Texture2D LoadImageIntoTexture(string filePath)
    {

        Texture2D Tex2D = null;
        if (File.Exists(filePath))
        {
            byte[] FileData;
            
            FileData = File.ReadAllBytes(filePath);
            Tex2D = new Texture2D(2, 2);
            Tex2D.LoadImage(FileData);
        }
       

        return Tex2D;
    }

    /// <summary>
    /// Scales on the GPU: point-filtered blit into a temporary render texture, read back into a new
    /// texture, then the render target is reset and released.
    /// </summary>
    public Texture2D Resize(Texture2D source, int newWidth, int newHeight)
    {
        source.filterMode = FilterMode.Point;
        RenderTexture rt = RenderTexture.GetTemporary(newWidth, newHeight);
        rt.filterMode = FilterMode.Point;
        RenderTexture.active = rt;
        Graphics.Blit(source, rt);
        Texture2D nTex = new Texture2D(newWidth, newHeight);
        nTex.ReadPixels(new Rect(0, 0, newWidth, newHeight), 0, 0);
        nTex.Apply();
        RenderTexture.active = null;
        RenderTexture.ReleaseTemporary(rt);
        return nTex;
    }



    /// <summary>
    /// Nearest-pixel resampling on the CPU from mip level 0. For each destination pixel, index i
    /// gives column i mod width and row i / width. These are scaled to source coordinates, rounded
    /// and clamped to the last column or row.
    /// </summary>
    private Texture2D ResizeTexture(Texture2D pSource, int width, int height)
    {
        //*** Get All the source pixels
        int i;
        // Pixels come as one row-major array, row after row, so a source pixel at (x, y) sits at
        // index y times the source width plus x.
        Color[] aSourceColor = pSource.GetPixels(0);
        Vector2 vSourceSize = new Vector2(pSource.width, pSource.height);

        //*** Make New
        Texture2D oNewTex = new Texture2D(width, height, TextureFormat.RGBA32, false);

        //*** Make destination array
        int xLength = width * height;
        // One color per destination pixel, filled in the same row-major order that SetPixels
        // expects.
        Color[] aColor = new Color[xLength];

        //*** Loop through destination pixels and process
        Vector2 vCenter = new Vector2();
        for (i = 0; i < xLength; i++)
        {

            //*** Figure out x&y
            float xX = (float)i % width;
            // Example: source 400 by 540 to 200 by 270, i = 205 gives column 5 and row 1. The
            // centre is 10 and 2, so the source index is 2 * 400 + 10 = 810.
            float xY = Mathf.Floor((float)i / width);

            //*** Calculate Center
            vCenter.x = (xX / width) * vSourceSize.x;
            vCenter.y = (xY / height) * vSourceSize.y;

            //*** Do Center
            //we are using point filtering
            vCenter.x = Mathf.Min(Mathf.Round(vCenter.x), vSourceSize.x - 1);
            // Clamping keeps a rounded coordinate from reaching one past the last row or column.
            vCenter.y = Mathf.Min(Mathf.Round(vCenter.y), vSourceSize.y - 1);

            //*** Convert Center to Index
            int xIndex = (int)((vCenter.y * vSourceSize.x) + vCenter.x);

            //*** Make New Color
            aColor[i] = aSourceColor[xIndex];
        }

        //*** Set Pixels
        oNewTex.SetPixels(aColor);
        // Apply uploads the pixels set on the CPU to the GPU so the texture can be encoded and
        // drawn.
        oNewTex.Apply();

        //*** Return
        return oNewTex;
    }

}
