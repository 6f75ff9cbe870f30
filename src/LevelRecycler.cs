/*
 * Returns a level's spawned content to the pool when a game starts or exits. Recycle pools the
 * whole subtree of each child that has children, then this object. The subscriptions exist only
 * while the component is enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelRecycler : MonoBehaviour {

    private void OnDisable() {

        Hide();
    }

    private void OnDestroy() {

        Hide();
    }

    private void OnEnable() {

        GameStateManager.OnGameStart += Recycle;
        GameStateManager.OnGameExit += Recycle;
    }

    private void Recycle() {

        foreach (Transform child in transform) {

            if (child.childCount > 0) {

                List<Transform> listChild = new List<Transform>(child.GetComponentsInChildren<Transform>());

                // GetComponentsInChildren lists the child first and its descendants after it, so
                // walking backwards recycles the deepest transforms first and the child itself
                // last.
                for (int i = listChild.Count - 1; i >= 0; i--) {

                    ObjectPool.Recycle(listChild[i]);
                }
            }
        }

        ObjectPool.Recycle(gameObject);
    }

    private void Hide() {

        GameStateManager.OnGameStart -= Recycle;
        GameStateManager.OnGameExit -= Recycle;
    }
}
