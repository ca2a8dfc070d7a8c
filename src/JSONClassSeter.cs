using System.Collections;
using System.Reflection;
using UnityEngine;
using SimpleJSON;
using System;

/// <summary>
/// This class is for take information from a JSON data from url and set it in some object.
/// </summary>
public class JSONClassSeter : MonoBehaviour
{
    /// <summary>
    /// Only the first instance is kept and reachable through Instance.
    /// </summary>
    private static JSONClassSeter instance; //For Singleton

    [SerializeField]
    private string url; // url to get JSON data

    private void Awake()
    {
        // If the instance is null
        if (instance == null)
        {
            // DontDestroyOnLoad only keeps root objects, so the object is detached from its parent
            // first.
            transform.SetParent(null); // detach from the parent (for DontDestroyOnLoad)
            DontDestroyOnLoad(this); // Dont destroy on load
            instance = this; // Set instance
        }
        else
        {
            // This removes only this component; the GameObject itself stays.
            Destroy(this); // Destroy if we cant set instance
        }
    }

    // return instance object
    public static JSONClassSeter Instance { get { return instance; } }

    /// <summary>
    /// Takes no arguments, so it gives no sign of whether anything was set.
    /// </summary>
    public delegate void CallbackEnd();

    /// <summary>
    /// Set information directly to an object.
    /// </summary>
    /// <typeparam name="T">Object where we set the information</typeparam>
    /// <param name="obj">Object</param>
    /// <param name="call"></param>
    public void SetObject<T>(T obj, CallbackEnd call = null)
    {
        // An empty url makes RunObject use the serialized url field.
        StartCoroutine(RunObject<T>(obj, string.Empty, call));
    }

    /// <summary>
    /// Set information from url to of an object by url
    /// </summary>
    /// <typeparam name="T">Object where we set the information</typeparam>
    /// <param name="obj">Object</param>
    /// <param name="url">URL where we get the information</param>
    /// <param name="call"></param>
    public void SetObject<T>(T obj, string url, CallbackEnd call = null)
    {
        StartCoroutine(RunObject<T>(obj, url, call));
    }

    // Set information from url to of an object
    // obj = Object to write the new information
    private IEnumerator RunObject<T>(T obj, string url = "", CallbackEnd call = null)
    {
        // If the url is empty
        if (url == string.Empty)
        {
            // Only an exact empty string falls back to the field.
            url = this.url; // Get the url from its variable
        }

        JSONNode json = null; // Create json node

        // This uses the runtime type, not T, so properties declared on a subclass are filled too.
        Type type = obj.GetType(); // Get the object type
        // Only public properties are read. A JSON key must match a property name exactly, because
        // the dictionary lookup is case-sensitive.
        PropertyInfo[] properties = type.GetProperties(); //Get object variables

        WWW www = new WWW(url); // Start www

        // The coroutine waits here until the download finishes.
        yield return www; // wait unitl the www result

        if (www.error == null) // If the www is correct
        {
            string strJSON = www.text; // string with the json information

            #region Some secure block for be sure that the url get a JSON data

            // The text is parsed as plain JSON first. Only if the parser throws is it treated as
            // CypherString output, decyphered and parsed again.
            try
            {
                json = JSON.Parse(strJSON); // Try to convert the json information to JSON data
            }
            catch (Exception)
            {
                try
                {
                    strJSON = CypherUtil.DecypherString(strJSON); // Decypher the string

                    json = JSON.Parse(strJSON); // Try to convert the json information to JSON data
                }
                catch (Exception e)
                {
                    // When both parses throw, json stays null and the caller is still called back
                    // below.
                    Debug.LogWarning("No JSON data from " + url + ": " + e.Message);
                }
            }

            #endregion
            // if we got JSON data
            if (json != null)
            {
                // for every object variable
                for (int i = 0; i < properties.Length; i++)
                {
                    // if the JSON data has the same variable
                    if (json[properties[i].Name] != null)
                    {
                        Type _type = properties[i].PropertyType; // get object variable type

                        #region Set information
                        if (_type == typeof(bool))
                        {
                            properties[i].SetValue(obj, json[properties[i].Name].AsBool, null);
                        }
                        else if (_type == typeof(int))
                        {
                            properties[i].SetValue(obj, json[properties[i].Name].AsInt, null);
                        }
                        else if (_type == typeof(float))
                        {
                            properties[i].SetValue(obj, json[properties[i].Name].AsFloat, null);
                        }
                        else if (_type == typeof(string))
                        {
                            // ToString gives the value with its JSON quotes, and Replace strips
                            // them.
                            properties[i].SetValue(obj, json[properties[i].Name].ToString().Replace("\"", string.Empty), null);
                        }
                        else if (_type == typeof(bool[]) || _type == typeof(System.Collections.Generic.List<bool>))
                        {
                            // Arrays and Lists share one path: values are gathered in a List, then
                            // turned into an array when the property is an array.
                            System.Collections.Generic.List<bool> tempList = new System.Collections.Generic.List<bool>();

                            var enumerable = json[properties[i].Name].Children;

                            foreach (var item in enumerable)
                            {
                                tempList.Add(item.AsBool);
                            }

                            if (_type == typeof(bool[]))
                            {
                                properties[i].SetValue(obj, tempList.ToArray(), null);
                            }
                            else
                            {
                                properties[i].SetValue(obj, tempList, null);
                            }
                        }
                        else if (_type == typeof(int[]) || _type == typeof(System.Collections.Generic.List<int>))
                        {
                            System.Collections.Generic.List<int> tempList = new System.Collections.Generic.List<int>();

                            var enumerable = json[properties[i].Name].Children;

                            foreach (var item in enumerable)
                            {
                                tempList.Add(item.AsInt);
                            }

                            if (_type == typeof(int[]))
                            {
                                properties[i].SetValue(obj, tempList.ToArray(), null);
                            }
                            else
                            {
                                properties[i].SetValue(obj, tempList, null);
                            }
                        }
                        else if (_type == typeof(float[]) || _type == typeof(System.Collections.Generic.List<float>))
                        {
                            System.Collections.Generic.List<float> tempList = new System.Collections.Generic.List<float>();

                            var enumerable = json[properties[i].Name].Children;

                            foreach (var item in enumerable)
                            {
                                tempList.Add(item.AsFloat);
                            }

                            if (_type == typeof(float[]))
                            {
                                properties[i].SetValue(obj, tempList.ToArray(), null);
                            }
                            else
                            {
                                properties[i].SetValue(obj, tempList, null);
                            }
                        }
                        else if (_type == typeof(string[]) || _type == typeof(System.Collections.Generic.List<string>))
                        {
                            System.Collections.Generic.List<string> tempList = new System.Collections.Generic.List<string>();

                            var enumerable = json[properties[i].Name].Children;

                            foreach (var item in enumerable)
                            {
                                tempList.Add(item.ToString().Replace("\"", string.Empty));
                            }

                            if (_type == typeof(string[]))
                            {
                                properties[i].SetValue(obj, tempList.ToArray(), null);
                            }
                            else
                            {
                                properties[i].SetValue(obj, tempList, null);
                            }
                        }
                        else if (_type == typeof(Color))
                        {
                            // The string is passed with its JSON quotes still on it.
                            string color = json[properties[i].Name].ToString();

                            Color colorSet = Color.black;

                            colorSet = color.ParseHexToColor();

                            properties[i].SetValue(obj, colorSet, null);
                        }
                        else if (_type == typeof(Texture2D))
                        {
                            // Each image download suspends the whole loop, so images load one
                            // after another. Later properties are set only after the image
                            // finishes.
                            string urltext = json[properties[i].Name].ToString().Replace("\"", string.Empty);

                            WWW imgurl = new WWW(urltext);

                            yield return imgurl;

                            if (imgurl.error == null)
                            {
                                var tex = imgurl.texture;
                                // The texture name comes from the URL file segment, or
                                // "new_sprite" if none matches.
                                tex.name = GetImgNameFromURL(urltext);

                                properties[i].SetValue(obj, tex, null);

                                imgurl.Dispose();
                            }
                            else
                            {
                                imgurl.Dispose();
                                // When the download fails, the property keeps its old value and
                                // the loop goes on.
                                yield return null;
                            }
                        }
                        else if (_type == typeof(Sprite))
                        {
                            string urltext = json[properties[i].Name].ToString().Replace("\"", string.Empty);

                            WWW imgurl = new WWW(urltext);

                            yield return imgurl;

                            if (imgurl.error == null)
                            {
                                var tex = imgurl.texture;

                                // The sprite covers the whole texture, with its pivot at the
                                // centre.
                                var tempSpr = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(.5f, .5f));

                                tempSpr.name = GetImgNameFromURL(urltext);

                                properties[i].SetValue(obj, tempSpr, null);

                                imgurl.Dispose();
                            }
                            else
                            {
                                imgurl.Dispose();
                                yield return null;
                            }
                        }
                        #endregion
                    }
                }

                // The callback runs only after every property, including downloaded images, has
                // been handled.
                if (call != null)
                {
                    call();
                }

                www.Dispose();
                yield return null;
            }
            else
            {
                if (call != null) call(); // the caller is told even when nothing was set
                www.Dispose();
                yield return null;
            }
        }
        else
        {
            if (call != null) call(); // the caller is told even when nothing was set
            www.Dispose();
            yield return null;
        }

        www.Dispose();
        yield return null;
    }

    /// <summary>
    /// Returns the first '/'-separated segment whose lowercase form contains one of the listed
    /// extensions. The segment is returned in its original case.
    /// </summary>
    private string GetImgNameFromURL(string url)
    {
        string[] temp = url.Split('/');

        string[] relevantsEnd = { ".png", ".jpg", ".gif", ".jpeg" };

        for (int i = 0; i < temp.Length; i++)
        {
            if (temp[i].ToLower().ContainsAtLeastOne(relevantsEnd))
            {
                return temp[i];
            }
        }

        return "new_sprite";
    }
}
