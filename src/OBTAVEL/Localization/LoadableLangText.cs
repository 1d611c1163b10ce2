/*
 * Loads one localization text file and reports the parsed result through the onDone callback,
 * whether or not it succeeded. The constructor builds the identifier. A path starting with "http"
 * is fetched remotely with a file extension added, and any other path is treated as a Resources
 * path without an extension. LoadAsync reads a Resources path synchronously. Remote loads go
 * through the loadable base or the scene loader, and GetInstruction downloads and parses the text.
 */
using System.Collections;
using UnityEngine;

namespace OBTAVEL.Localization
{
    public class LoadableLangText : LoadableObject
    {
        public const string json_format = ".json";
        public const string xml_format = ".xml";

        TextFormat format;
        Languages.Language target_lang;
        LoadResult onDone;
        bool in_resources;

        public LoadableLangText(string path, TextFormat formatFile, LoadResult onDone, Languages.Language target_lang = Languages.Language.None) : base(path)
        {
            // The language name is appended unless it is None or the format is Obsolete. For
            // example, base path Texts_ with English and json becomes Texts_English, with .json
            // added only for remote paths.
            if(target_lang != Languages.Language.None && formatFile != TextFormat.Obsolete)
                path += target_lang.ToString();
            
            in_resources = !path.StartsWith("http");

            if(!in_resources)
            {
                switch (formatFile)
                {
                    case TextFormat.json:
                        path += json_format;
                        break;
                    case TextFormat.xml:
                        path += xml_format;
                        break;
                    default:
                        break;
                }
            }

            identifier = path;
            this.target_lang = target_lang;
            format = formatFile;
            this.onDone = onDone;
        }

        public override float progress
        {
            get
            {
                // This is not real download progress: it cycles from 0 to 1 every second of game
                // time.
                return Mathf.Repeat(Time.time, 1);
            }
        }

        protected override IEnumerator GetInstruction()
        {
            using (WWW downloader = new WWW(identifier))
            {
                yield return downloader;
                while (!downloader.isDone)
                    yield return null;

                LocalizationText result = null;
                bool successfully = false;
                // On a download error or empty text, onDone still runs with a null result and
                // false.
                if(string.IsNullOrEmpty(downloader.error))
                {
                    string text = downloader.text;
                    if(!string.IsNullOrEmpty(text))
                    {
                        successfully = LocalizationText.TryParse(text, format, out result, target_lang.ToString());
                    }
                }

                onDone(result, successfully, target_lang);              
            }
        }

        public void Load(Scenes preload_scene)
        {
            // A remote file is registered with SceneLoader only while the preload scene is active.
            // Otherwise it loads through LoadAsync here.
            if (!in_resources && SceneLoader.IsSceneActive(preload_scene.ToString()))
            {
                SceneLoader.AddLoadable(this);
                base.LoadAsync();
            }
            else
            {
                LoadAsync();
            }
        }

        public void LoadAsync()
        {
            if (in_resources)
            {
                LocalizationText result = null;
                bool successfully = false;

                // In this branch onDone has already run when LoadAsync returns.
                var textfile = Resources.Load<TextAsset>(identifier);
                if (textfile)
                {
                    successfully = LocalizationText.TryParse(textfile.text, format, out result, target_lang.ToString());
                }

                onDone(result, successfully, target_lang);
            }
            else
            {
                SetNecessaryAll().LoadAsync();
            }
        }

        public delegate void LoadResult(LocalizationText result, bool successfully, Languages.Language lang);

    }
}
