/*
 * A Unity component kept as a single instance across scene loads. It holds a key-value store so
 * one scene can leave parameters for the next, plus a flag for whether player history was
 * synchronized. Callers reach it through the static instance field set in Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MagicArrow.Common
{
    public class SceneParameter:MonoBehaviour
    {
        public static SceneParameter instance;
        private bool sync = false;
        public bool PlayerHistoricSynchronized
        {
            get { return sync; }
            set { sync = value; }
        }
        public GameObject synchronization;
        /// <summary>
        /// Non-generic dictionary, so values come back as object and callers must cast them.
        /// </summary>
        IDictionary dicQueryString = new Dictionary<string, object>();

        void Awake()
        {
            // The first SceneParameter to wake becomes the shared instance.
            if (instance == null)
            {
                instance = this;
                // Keeps the instance's GameObject alive when a new scene loads.
                DontDestroyOnLoad(instance);
            }
            else if (instance != this)
            {
                // A duplicate arriving with a reloaded scene destroys its own GameObject, so only
                // the first store survives.
                Destroy(gameObject);
            }
        }


        /// <summary>
        /// Overwrites an existing key instead of throwing as IDictionary.Add would.
        /// </summary>
        public void Add(string key, object value)
        {
            if (dicQueryString.Contains(key))
            {
                dicQueryString[key] = value;
            }
            else
            {
                dicQueryString.Add(key, value);
            }
        }
        public void Remove(string key)
        {
            if (dicQueryString.Contains(key))
            {
                dicQueryString.Remove(key);
            }
        }
        /// <summary>
        /// Returns null for a missing key, which looks the same as a key stored with null.
        /// </summary>
        public object GetValue(string key)
        {
            if (dicQueryString.Contains(key))
            {
                return dicQueryString[key];
            }
            return null;
        }
        public bool Contains(string key)
        {
            return dicQueryString.Contains(key);
        }

        public void Clear()
        {
            dicQueryString.Clear();
        }
    }
}
