// Stand-in for DataSheetLab sheets (geniikw.DataSheetLab.Sheet<T>): an asset holding a list of rows.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace geniikw.DataSheetLab
{
    public class Sheet<T> : ScriptableObject, IEnumerable<T>
    {
        public List<T> data = new List<T>();

        public T this[int index]
        {
            get { return data[index]; }
        }

        public int Count
        {
            get { return data.Count; }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return data.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
