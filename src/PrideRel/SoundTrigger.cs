using UnityEngine;

namespace PrideRel
{
	public class SoundTrigger : MonoBehaviour {

		public AudioSource SampleToPlay;
		int PlayersInside;


		void Start () {

			// Replaces any AudioSource assigned in the inspector with the first one found on this
			// object or its children.
			SampleToPlay = gameObject.GetComponentInChildren<AudioSource> ();

			if (SampleToPlay == null) {
				Debug.LogError ("No Sample to play assigned !");
			}


		}

		private void OnTriggerEnter(Collider other)
		{
			if (other.tag == Tags.player) {
				PlayersInside++;

				// Re-entering does not restart a sample that is still playing, while the last
				// player inside leaving stops it.
				if (!SampleToPlay.isPlaying) {
					SampleToPlay.Play ();
				}

			}//if (other.tag == Tags.player)
		}//private void OnTriggerEnter(Collider other)

		private void OnTriggerExit(Collider other)
		{
			if (other.tag == Tags.player && --PlayersInside == 0) {
				SampleToPlay.Stop ();
			}//if (other.tag == Tags.player)
		}//private void OnTriggerExit(Collider other)
	}
}
