// Stand-in for PoolManager (PathologicalGames), written from the scripts' calls only:
// PoolManager.Pools[name] -> SpawnPool with Spawn/Despawn/CreatePrefabPool; PrefabPool(Transform prefab).
// Instances come from UnityEngine.Object.Instantiate; despawned ones are deactivated under the pool's root
// object (a scene GameObject named after the pool) and re-activated by the next Spawn of that prefab.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();

        static PoolManager()
        {
            Host.Resetting += Pools.Clear;
        }
    }

    public class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        /// <summary>The pool of that name; made on first use, and made again when a scene load destroyed its root object.</summary>
        public SpawnPool this[string key]
        {
            get
            {
                SpawnPool pool;
                if (!pools.TryGetValue(key, out pool) || pool.group == null)
                {
                    pool = new SpawnPool(key);
                    pools[key] = pool;
                }
                return pool;
            }
        }

        internal void Clear()
        {
            pools.Clear();
        }
    }

    public class PrefabPool
    {
        internal Transform prefab;
        internal readonly List<Transform> spawned = new List<Transform>();
        internal readonly List<Transform> despawned = new List<Transform>();

        public PrefabPool(Transform prefab)
        {
            this.prefab = prefab;
        }
    }

    public class SpawnPool
    {
        internal string poolName;
        /// <summary>The pool's root object in the scene.</summary>
        internal Transform group;
        readonly List<PrefabPool> prefabPools = new List<PrefabPool>();
        readonly Dictionary<string, PrefabPool> byName = new Dictionary<string, PrefabPool>();

        internal SpawnPool(string poolName)
        {
            this.poolName = poolName;
            group = new GameObject(poolName).transform;
        }

        /// <summary>Registers a prefab under its name.</summary>
        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            if (!prefabPools.Contains(prefabPool)) prefabPools.Add(prefabPool);
            byName[prefabPool.prefab.name] = prefabPool;
        }

        /// <summary>An instance of the prefab registered under that name, under the pool's root, at the world origin.</summary>
        public Transform Spawn(string prefabName)
        {
            PrefabPool pp;
            if (!byName.TryGetValue(prefabName, out pp))
                throw new InvalidOperationException("PoolManager stand-in: no prefab named \"" + prefabName + "\" is registered in pool \"" + poolName + "\"");
            Transform t = Take(pp, group);
            t.position = Vector3.zero;
            t.rotation = Quaternion.identity;
            return t;
        }

        /// <summary>An instance of the prefab (registered on first use) under 'parent', at the prefab's local position.</summary>
        public Transform Spawn(GameObject prefab, Transform parent)
        {
            Transform t = Take(PoolOf(prefab), parent);
            t.localPosition = prefab.transform.localPosition;
            t.localRotation = prefab.transform.localRotation;
            return t;
        }

        /// <summary>An instance of the prefab (registered on first use) under 'parent', at 'localPos'.</summary>
        public Transform Spawn(GameObject prefab, Transform parent, Vector3 localPos)
        {
            Transform t = Take(PoolOf(prefab), parent);
            t.localPosition = localPos;
            t.localRotation = prefab.transform.localRotation;
            return t;
        }

        /// <summary>Deactivates the instance and keeps it under the pool's root for the next Spawn.</summary>
        public void Despawn(Transform instance)
        {
            foreach (PrefabPool pp in prefabPools)
            {
                if (pp.despawned.Contains(instance)) return; // already despawned
                if (!pp.spawned.Remove(instance)) continue;
                instance.gameObject.SetActive(false);
                instance.SetParent(group, false);
                pp.despawned.Add(instance);
                return;
            }
            Debug.LogError("PoolManager stand-in: \"" + (instance == null ? "null" : instance.name) + "\" was not spawned by pool \"" + poolName + "\"");
        }

        PrefabPool PoolOf(GameObject prefab)
        {
            foreach (PrefabPool pp in prefabPools)
                if (pp.prefab == prefab.transform) return pp;
            PrefabPool made = new PrefabPool(prefab.transform);
            prefabPools.Add(made);
            if (!byName.ContainsKey(prefab.name)) byName[prefab.name] = made;
            return made;
        }

        Transform Take(PrefabPool pp, Transform parent)
        {
            Transform t = null;
            while (pp.despawned.Count > 0 && t == null)
            {
                t = pp.despawned[0];
                pp.despawned.RemoveAt(0); // instances destroyed meanwhile are skipped
            }
            if (t == null)
            {
                t = UnityEngine.Object.Instantiate(pp.prefab.gameObject).transform;
                t.SetParent(parent, false);
            }
            else
            {
                t.SetParent(parent, false);
            }
            pp.spawned.Add(t);
            t.gameObject.SetActive(true);
            return t;
        }
    }
}
