// Stand-in for Standard Assets' MotionBlur image effect: a plain Behaviour, since nothing is drawn.
using UnityEngine;

public class MotionBlur : Behaviour {
}
