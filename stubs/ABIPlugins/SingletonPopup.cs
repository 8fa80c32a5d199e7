// Stand-in for the maker's plugin library (not to be had here): the popup base that the game's popups derive
// from. Instance is the popup in the scene, or else one loaded as Resources.Load<T>("Popups/<T>").
using System;
using System.Linq;
using UnityEngine;

namespace ABIPlugins
{
    public class SingletonPopup<T> : MonoBehaviour where T : SingletonPopup<T>
    {
        private static T instance;
        private Action onHidden;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = Engine.Objects.Select(o => o.GetComponent<T>()).FirstOrDefault(p => p != null)
                        ?? Resources.Load<T>("Popups/" + typeof(T).Name);
                }
                return instance;
            }
        }

        protected virtual void Awake()
        {
            instance = (T)this;
        }

        public virtual void Show(Action onShown = null, bool overlay = true, Action onHidden = null)
        {
            this.onHidden = onHidden;
            gameObject.SetActive(true);
            onShown?.Invoke();
        }

        public virtual void Hide(Action onHidden = null)
        {
            gameObject.SetActive(false);
            var hidden = this.onHidden;
            this.onHidden = null;
            hidden?.Invoke();
            onHidden?.Invoke();
        }
    }
}
