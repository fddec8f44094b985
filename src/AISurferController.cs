/*
 * Drives a computer-controlled surfer with a three-state machine whose states each write a desired
 * heading into targetAngle every frame, while Update turns the surfer's real angle toward it at
 * the surfer's turn speed. Coasting steers toward a random height for a random time. Building
 * speed then weaves on a sine wave until speed passes a random threshold. Jumping then picks a
 * launch angle, spins or follows the flight direction in the air, and returns to coasting on
 * landing.
 */
using UnityEngine;
using Prime31;
using Prime31.StateKit;


public class AISurferController : MonoBehaviour
{
	public SurferController surfer;
	public float idleY;

	public float targetAngle;

	public SKStateMachine<AISurferController> stateMachine;

	public float jumpSpeedThresholdMin = 600f;
	public float jumpSpeedThresholdMax = 700f;

	public float coastMinTime = 2f;
	public float coastMaxTime = 6f;

	public float buildSpeedFrequencyMin = 3f;
	public float buildSpeedFrequencyMax = 6f;

	public float buildSpeedMagnitudeMin = 0.9424779f;
	public float buildSpeedMagnitudeMax = 1.8849558f;

	public float yPosMin;
	public float yPosMax;

	public float launchAngleMin;
	public float launchAngleMax;

	public float trickPercentage;

	void Start()
	{
		// Coasting is the first state; the other two are registered here so the states'
		// changeState calls can reach them.
		stateMachine = new SKStateMachine<AISurferController>( this, new AICoastState() );
		stateMachine.addState( new AIBuildSpeedState() );
		stateMachine.addState( new AIJumpState() );

		// Starting the target at the current angle means the surfer does not turn before the first
		// state update.
		targetAngle = surfer.angle;

		surfer.totalTrickPoints += Random.Range( 0, 1000 );
	}

	void Update()
	{
		stateMachine.update( Time.deltaTime );

		// Angles are kept in radians but MoveTowardsAngle works in degrees, so both ends and the
		// step are converted and the result converted back; the turn takes the shorter way around
		// and moves at most TurnSpeed times deltaTime per frame.
		surfer.angle = Mathf.MoveTowardsAngle( surfer.angle * Mathf.Rad2Deg, targetAngle * Mathf.Rad2Deg, surfer.TurnSpeed * Time.deltaTime * Mathf.Rad2Deg ) * Mathf.Deg2Rad;

		Debug.DrawLine( transform.position, transform.position + new Vector3( Mathf.Cos( targetAngle ) * 100f,
		                                                                    Mathf.Sin( targetAngle ) * 100f,
		                                                                    0f ), Color.magenta );
	}
}

//State classes

class AICoastState : SKState<AISurferController>
{
	float startTime;
	float waitTime;
	float targetYpos;

	public override void begin()
	{
		startTime = Time.time;
		waitTime = Random.Range( _context.coastMinTime, _context.coastMaxTime );
		targetYpos = Random.Range( _context.yPosMin, _context.yPosMax );
	}

	public override void update( float deltaTime )
	{
		AISurferController context = _context;

		float ypos = context.transform.position.y;
		float yDiff = ypos - targetYpos;
		// The height error is scaled by 200 and clamped to ±1, then mapped to at most ±0.2 rad;
		// e.g. ypos 300 with target 200 gives 0.5, so targetAngle is -0.1.
		float diffAmt = yDiff / 200f;
		diffAmt = Mathf.Max( -1f, Mathf.Min( 1f, diffAmt ) );
		context.targetAngle = diffAmt * -0.2f;

		if( Time.time - startTime > waitTime )
		{
			_machine.changeState<AIBuildSpeedState>();

			// One time in four the state goes straight back to a fresh coast with new timing and
			// height instead of building speed.
			if( Random.value < 0.25f )
			{
				_machine.changeState<AICoastState>();
			}
		}
	}
}

class AIBuildSpeedState : SKState<AISurferController>
{
	public float randOffset;
	public float randOffset2;
	public float speedThreshold;

	float frequency;
	float magnitude;

	public override void begin()
	{
		randOffset = Random.value;
		randOffset2 = Random.value;
		speedThreshold = Random.Range( _context.jumpSpeedThresholdMin, _context.jumpSpeedThresholdMax );

		frequency = Random.Range( _context.buildSpeedFrequencyMin, _context.buildSpeedFrequencyMax );
		magnitude = Random.Range( _context.buildSpeedMagnitudeMin, _context.buildSpeedMagnitudeMax );
	}

	public override void update( float deltaTime )
	{
		AISurferController context = _context;

		// randOffset shifts the sine's phase so separate surfers do not weave in step; magnitude
		// sets the peak angle in radians.
		context.targetAngle = Mathf.Sin( Time.time * frequency + randOffset * 100f ) * magnitude;
		if( context.surfer.surfSpeed > speedThreshold )
		{
			_machine.changeState<AIJumpState>();
		}
	}
}

class AIJumpState : SKState<AISurferController>
{
	private enum JumpType
	{
		SpinLeft,
		SpinRight,
		Regular,
	};

	bool hasJumped;
	JumpType jumpType;
	bool hitApex;

	public override void begin()
	{
		hitApex = false;
		hasJumped = false;

		// trickPercentage is the chance of a spin; e.g. 0.3 gives 30% spins, split evenly between
		// left and right.
		if( Random.value > _context.trickPercentage )
		{
			jumpType = JumpType.Regular;
		}
		else if( Random.value <= 0.5f )
		{
			jumpType = JumpType.SpinLeft;
		}
		else
		{
			jumpType = JumpType.SpinRight;
		}
	}

	public override void update( float deltaTime )
	{
		AISurferController context = _context;

		if( !hasJumped )
		{
			// A new random launch angle is drawn every frame until the surfer leaves the water.
			context.targetAngle = Random.Range( context.launchAngleMin, context.launchAngleMax );

			if( context.surfer.inAir )
			{
				hasJumped = true;
			}
		}
		else
		{
			if( !hitApex )
			{
				if( jumpType == JumpType.SpinLeft )
				{
					// Keeping the target 0.5 rad from the current angle means the surfer never
					// reaches it, so it turns at full speed for as long as this holds.
					context.targetAngle = context.surfer.angle - .5f;
				}
				else if( jumpType == JumpType.SpinRight )
				{
					context.targetAngle = context.surfer.angle + .5f;
				}
				else
				{
					context.targetAngle = Mathf.Atan2( context.surfer.launchVector.y, context.surfer.launchVector.x );
				}

				// Spinning stops once the launch vector's y turns negative; from then on the board
				// follows the flight direction.
				if( context.surfer.launchVector.y < 0 )
				{
					hitApex = true;
				}
			}
			else
			{
				context.targetAngle = Mathf.Atan2( context.surfer.launchVector.y, context.surfer.launchVector.x );
			}

			if( !context.surfer.inAir )
			{
				_machine.changeState<AICoastState>();
			}
		}
	}
}
