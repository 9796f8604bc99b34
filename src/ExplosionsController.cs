/*
 * Plays an explosion at a point by moving and activating the first inactive object in a serialized
 * list; when every one is active, the request is dropped.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExplosionsController : Singleton<ExplosionsController> {
   [SerializeField] private List<GameObject> _ListExplosions;
   
   public void LaunchExplosion(float x, float y) {
      for (int i = 0; i < _ListExplosions.Count; i++) {
         if (!_ListExplosions[i].activeSelf) {
            _ListExplosions[i].transform.position = new Vector2(x, y);
            _ListExplosions[i].SetActive(true);
            return;
         }
      }
   }
}
