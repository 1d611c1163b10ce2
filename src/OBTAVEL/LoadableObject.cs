using System.Collections;

namespace OBTAVEL
{
    /// <summary>
    /// Something loaded by a coroutine on the service container; SceneLoader can wait for it.
    /// </summary>
    public abstract class LoadableObject
    {
        public string identifier;

        bool done;

        public LoadableObject(string identifier)
        {
            this.identifier = identifier;
        }

        public bool isDone
        {
            get { return done; }
        }

        public virtual float progress
        {
            get { return done ? 1f : 0f; }
        }

        protected abstract IEnumerator GetInstruction();

        /// <summary>
        /// Every scene load waits for this one until it is done.
        /// </summary>
        public LoadableObject SetNecessaryAll()
        {
            SceneLoader.AddLoadable(this);
            return this;
        }

        public void LoadAsync()
        {
            done = false;
            ServiceContainer.StartCoroutine(Run());
        }

        IEnumerator Run()
        {
            yield return GetInstruction();
            done = true;
        }
    }
}
