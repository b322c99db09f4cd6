/*
 * Serializable data holders. PoolInfo groups a pool name, a prefab, a size and a fixed-size flag
 * that can be edited in the Inspector. TestObjectClass holds a name and two values and prints
 * them.
 */
using UnityEngine;

namespace LuaFramework
{
	[System.Serializable]
	public class PoolInfo
	{
		public string poolName;
		public GameObject prefab;
		public int poolSize;
		public bool fixedSize;
	}

        public class TestObjectClass
	{
		public string name;
		public int value1;
		public float value2;
		public TestObjectClass(string name, int value1, float value2)
		{
			this.name = name;
			this.value1 = value1;
			this.value2 = value2;
		}
		public override string ToString()
		{
			return string.Format("name={0} value1={1} = value2={2}", name, value1,value2);
		}
	}

}
