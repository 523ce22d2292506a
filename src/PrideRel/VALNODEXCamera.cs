/*
 * Abstract base for the camera scripts. Each holds the VALNODEXActorController it works with, and
 * concrete subclasses implement UpdateCamera and SetTarget. Its own Start and Update do nothing.
 */
using UnityEngine;

namespace PrideRel
{
    public abstract class VALNODEXCamera : MonoBehaviour
    {
        /// <summary>
        /// Script d'origine de la camera Unity.
        /// Quelque soit la camera utilisé (1ere personne ou 3eme personne) c'est toujours cette camera qui tourne dans l'espace.
        /// </summary>
        public VALNODEXActorController ActorController;

        // Use this for initialization
        void Start () {
	
        }
	
        // Update is called once per frame
        void Update () {
	
        }

        public abstract void UpdateCamera();

        public abstract void SetTarget(GameObject gameObject);
    }
}
