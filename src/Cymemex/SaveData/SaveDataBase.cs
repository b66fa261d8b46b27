using System;

namespace Cymemex.SaveData
{
    /// <summary>
    /// セーブデータの基底
    /// Changes mark the data dirty; Apply clears the mark once the data is stored.
    /// </summary>
    [Serializable]
    public class SaveDataBase
    {
        [NonSerialized]
        private bool dirty;

        public bool isDirty { get { return dirty; } }

        protected void SetDirty()
        {
            dirty = true;
        }

        public void Apply()
        {
            dirty = false;
        }
    }
}
