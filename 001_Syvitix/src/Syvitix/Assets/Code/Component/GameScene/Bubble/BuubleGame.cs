/*
 * Inspector settings for one bubble type: its name, prefab, spawn particles and offset.
 */
using UnityEngine;

namespace Syvitix.Assets.Code.Component.GameScene.Bubble
{
	[System.Serializable]
    public class BuubleGame
    {
        public BuubleName BuubleName;
        public GameObject BubblePrefab;
        public GameObject CreateParticles;
        public Vector3 BubbleCretaeParticleShift;
    }
}
