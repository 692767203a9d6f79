using System;
using System.Collections.Generic;
using System.Linq;

namespace MultiPlayBackCommon.Define
{
    /// <summary>
    /// 用于管理每条时间条上面用于显示的时间块数据。
    /// </summary>
    public class BufferShowDataManager
    {
        /// <summary>
        /// One list per key. Add creates the list empty, and callers fill it through the indexer.
        /// </summary>
        private Dictionary<int, List<BufferShowData>> m_Map;

        public BufferShowDataManager()
        {
            m_Map = new Dictionary<int, List<BufferShowData>>();
        }

        /// <summary>
        /// 根据键 (key) 确定一个值，该值指示此 System.Collections.Generic.Dictionary&lt;TKey,TValue&gt; 中是否包含指定的键。
        /// </summary>
        /// <param name="key">要在 System.Collections.Generic.Dictionary&lt;TKey,TValue&gt; 中定位的键。</param>
        /// <returns>
        /// 如果 System.Collections.Generic.Dictionary&lt;TKey,TValue&gt; 包含具有指定键的元素，则为 true；否则为 false。
        /// </returns>
        public bool ContainsKey(int key)
        {
            return this.m_Map.ContainsKey(key);
        }

        /// <summary>
        /// 将指定的键和值添加到 System.Collections.Generic.Dictionary&lt;TKey,TValue&gt;中, 其中值为
        /// List&lt;BufferShowData&gt;。
        /// </summary>
        /// <param name="key">要添加的元素的键。</param>
        public void Add(int key)
        {
            // Throws ArgumentException on a duplicate key, so check ContainsKey first.
            this.m_Map.Add(key, new List<BufferShowData>());
        }


        /// <summary>
        /// 获取包含在 System.Collections.Generic.Dictionary&lt;TKey,TValue&gt; 中的键/值对的数目。
        /// </summary>
        public int Count
        {
            get
            {
                return this.m_Map.Count;
            }
        }

        /// <summary>
        /// 返回序列中指定索引处的元素。
        /// </summary>
        /// <param name="index">要检索的从零开始的索引。</param>
        /// <returns>source 中指定索引处的元素。</returns>
        public KeyValuePair<int, List<BufferShowData>> ElementAt(int index)
        {
            // The index follows dictionary enumeration order, which is not a documented order.
            // Each call walks from the start, so looping over all indices is quadratic.
            return this.m_Map.ElementAt<KeyValuePair<int, List<BufferShowData>>>(index);
        }

        /// <summary>
        /// 获取与指定的键相关联的值。
        /// </summary>
        /// <param name="key">要获取的值的键。</param>
        public List<BufferShowData> this[int key]
        {
            get
            {
                return this.m_Map[key];
            }
        }

        /// <summary>
        /// 返回序列的第一个元素。
        /// </summary>
        /// <returns>第一个元素的值。</returns>
        public List<BufferShowData> First()
        {
            // Throws InvalidOperationException when the map has no keys.
            return this.m_Map.First<KeyValuePair<int, List<BufferShowData>>>().Value;
        }

        /// <summary>
        /// 返回所有时间块中最大的结束时间。
        /// </summary>
        /// <returns>最大的结束时间。</returns>
        public DateTime Max()
        {
            // Returned unchanged when the map is empty.
            DateTime result = DateTime.MinValue;
            for ( int i = 0; i < this.m_Map.Count; i++)
            {
                // A key whose list has no blocks yet adds nothing to the result.
                DateTime tmp = (from x in (m_Map.ElementAt(i).Value)
                             select x.End).DefaultIfEmpty(DateTime.MinValue).Max();
                if (tmp > result)
                {
                    result = tmp;
                }
            }
            return result;
        }

        /// <summary>
        /// 移除所有的键和值。
        /// </summary>
        public void Clear()
        {
            // Each list is emptied before the map is cleared, so lists that callers still hold
            // from the indexer become empty too.
            foreach (List<BufferShowData> dataarry in m_Map.Values )
            {
                dataarry.Clear();
            }
            m_Map.Clear();
        }
    }
}
