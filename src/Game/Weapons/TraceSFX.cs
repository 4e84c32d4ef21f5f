/*
 * Fires one of three particle tracer effects at a given point and heading through a single shared
 * instance. Awake stores the component in a static field so other code can reach it, and Emit
 * turns this object's transform to the requested pose before firing the emitter picked by the
 * tracer kind.
 */
using UnityEngine;


namespace Game.Weapons {
    public class TraceSFX : MonoBehaviour {

	    public enum TracerType {
		    None,
		    GunTracer,
		    BlasterTracer,
		    LaserTracer
	    }


	    [SerializeField] private ParticleEmitter GunTracer;
	    [SerializeField] private ParticleEmitter BlasterTracer;
	    [SerializeField] private ParticleEmitter LaserTracer;



	    public static TraceSFX Instance;



	    //----------------------------------------------------------------------------------------------------------------------------
	    private void Awake() {
		    // Each Awake overwrites this field, so when several instances exist the last one to
		    // wake is the one callers reach.
		    Instance = this;
	    }
	    //----------------------------------------------------------------------------------------------------------------------------
	    public void	Emit(Vector3 pos, Vector3 direction, TracerType tracerType=TracerType.GunTracer)
	    {
		    // The pose is set before the switch, so the emission happens after the transform has
		    // moved.
		    transform.position = pos;
		    transform.forward = direction;

		    // TracerType.None, or any value outside the listed cases, still moves the transform
		    // but emits nothing.
		    switch (tracerType) {
			    case TracerType.GunTracer: GunTracer.Emit();
				    break;

			    case TracerType.BlasterTracer: BlasterTracer.Emit();
				    break;

                case TracerType.LaserTracer: LaserTracer.Emit();
                    break;
		    }
	    }
	    //----------------------------------------------------------------------------------------------------------------------------
    }
}
