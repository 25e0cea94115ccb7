/*
 * Runs a fortune wheel whose result is fixed in advance by category. The player can drag the
 * wheel: touch moves become signed angles around its centre, and releasing faster than 200 degrees
 * per second starts the scripted spin, as does a click on the spinner button. While
 * animation_running is set, Update measures the wheel's speed and direction each frame and kicks
 * the spinner with a tick sound whenever a sector boundary passes. The spin stops inside the
 * sector for category, pulses its icon, and fires signalOnWheelEnd 0.8 seconds later.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Wheel : MonoBehaviour
{
	private const int WHEEL_SECTIONS = 8;

	[Header ("Components")]

	[SerializeField]
	private UTweenManager tween;
	[SerializeField]
	private UTweenable wheelBackground;
	[SerializeField]
	private UTweenable spinner;

	[SerializeField]
	private List<UTweenable> categoryIcons;

	[SerializeField]
	private GGButton spinnerButton;

	[Header ("Sounds")]

	[SerializeField]
	private AudioClip spinnerSound;

	[SerializeField]
	private AudioClip categorySelectSound;

	[NonSerialized]
	public SignalVoid signalOnWheelEnd = new SignalVoid();

	[NonSerialized]
	public SignalVoid signalOnAnimationStarted = new SignalVoid();

	[NonSerialized]
	public int category = 0;

	private Transform _transform;

	private bool animation_running = false;
	private int _wheel_direction = -1;

	private float _fortune_previous_angle = 0f;
	/// <summary>
	/// Starts at the last sector, so a first reading of sector 0 counts as one step forward.
	/// </summary>
	private int _old_sector = WHEEL_SECTIONS - 1;
	private float _wheel_speed = 0f;

	private bool wheel_started = false;
	private bool _is_tracking_touch = true;

	bool is_touch_active = false;
	private bool _spinner_enabled = true;
	private Vector2 _touch_position;

	void Start ()
	{
		_transform = transform;
		spinnerButton.signalOnClick.AddListener (onWheelClick);
	}

	public void startLoadingNoAnimation ()
	{
		setEnabled (false);
		_is_tracking_touch = false;
		animation_running = true;
	}

	public void startLoadingAnimation ()
	{
		startLoadingNoAnimation ();

		// Turns the background endlessly, one eased turn every two seconds, while the flags set
		// above stop touches and keep Update ticking the spinner.
		tween.runAction(wheelBackground, UTweenAction.RepeatForever(
			UTweenAction.Ease(Easing.EaseOut, UTweenAction.RotateBy (2f, -360f))), 0);
	}

	int getSector (float angle)
	{
		// Normalises to 0..360 and splits into 45-degree sectors: -30 becomes 330, which is sector
		// 7.
		angle = Mathf.DeltaAngle (0f, angle);

		if (angle < 0f)
			angle += 360f;
		return (int)Mathf.Floor (angle / (360.0f / WHEEL_SECTIONS));
	}

	Vector2 getTouchPoint()
	{
		Vector3 touch_world_position = UICamera.lastWorldPosition;
		Vector3 touch_local_position = _transform.InverseTransformPoint(touch_world_position);
		return new Vector2(touch_local_position.x, touch_local_position.y);
	}

	void OnPress(bool pressed)
	{
		if (!_is_tracking_touch)
			return;

		if (pressed)
		{
			if (!is_touch_active)
				touchStarted();
		}
		else
		{
			if (is_touch_active)
				touchEnded();
		}
	}

	void OnDrag(Vector2 delta)
	{
		if (!_is_tracking_touch)
			return;

		if (!is_touch_active)
			return;

		touchMoved();
	}

	void touchStarted()
	{
		Vector2 touch_point = getTouchPoint();

		// Setting animation_running lets Update measure the drag speed that touchEnded checks.
		animation_running = true;
		is_touch_active = true;

		_wheel_speed = 0f;
		_wheel_direction = 1;
		_touch_position = touch_point;
	}

	void touchEnded()
	{
		animation_running = false;
		is_touch_active = false;
		
		if (_wheel_speed > 200f)
		{
			startWheelAnimation();
		}
	}

	float getFortuneAngle(Vector2 a, Vector2 b)
	{
		// The dot product with b turned a quarter turn shows which way the touch went around the
		// centre: a=(1,0) and b=(0,1) give dot -1, so the result is +90.
		float dot = Vector2.Dot(a, new Vector2(-b.y, b.x));
		float angle = Vector2.Angle(a, b);
		if (float.IsNaN(angle))
			return 0;
		if (dot < 0)
			return angle;
		if (dot > 0)
			return -angle;
		return 0;
	}

	void touchMoved()
	{
		Vector2 touch_point = getTouchPoint();

		Vector2 a = _touch_position;
		Vector2 b = touch_point;

		_touch_position = touch_point;

		float rotate_angle = getFortuneAngle(a, b);
		float current_rotation = wheelBackground.getRotation();

		wheelBackground.setRotation(current_rotation + rotate_angle);
	}

	void OnDisable ()
	{
		animation_running = false;
	}

	void Update ()
	{
		if (!animation_running)
			return;
		
		float dt = Time.deltaTime;

		float wheel_rotation = wheelBackground.getRotation();
		float spinner_rotation = spinner.getRotation();

		float rotate_speed = Mathf.DeltaAngle(_fortune_previous_angle, wheel_rotation);
		if (rotate_speed > 0)
			_wheel_direction = 1;
		else if (rotate_speed < 0)
			_wheel_direction = -1;

		_fortune_previous_angle = wheel_rotation;

		// Speed is in degrees per second, capped at 500.
		float wheel_speed = Mathf.Abs(rotate_speed) / dt;
		if (wheel_speed > 500f)
			wheel_speed = 500f;
		_wheel_speed = wheel_speed;

		int old_sector = _old_sector;
		int wanted_sector = getSector (wheel_rotation - spinner_rotation);

		if (old_sector == wanted_sector)
			return;

		int direction = -1;

		// Only a move to the next sector counts as forward; any other change, including a jump of
		// two sectors, counts as backward, and a tick against the wheel's direction is ignored.
		if ((old_sector + 1) % WHEEL_SECTIONS == wanted_sector)
			direction = 1;

		if (direction != _wheel_direction)
			return;

		_old_sector = wanted_sector;

		float dir = 0.05f * direction;

		float speed_translate = 500f * dir * 2f;
		float input_dor = wheel_speed * dir;
		float move = spinner_rotation + input_dor;

		// Damps the kick as it grows: at 500 degrees per second forward with the spinner at 0, the
		// raw kick is 25, f is (25/50) squared, 0.25, and the spinner goes to 18.75 before easing
		// back to 0.
		float f = move / speed_translate;
		f *= f;
		if (f < 0f)
			f = 0f;
		if (f > 0.95f)
			f = 0.95f;
		move = spinner_rotation + (input_dor) * (1f - f);

		tween.stopAllActions(spinner);
		tween.runAction(spinner, UTweenAction.Ease(Easing.EaseOut,
			UTweenAction.RotateTo (0.05f, move)).then(
			UTweenAction.RotateTo(0.3f, 0f)), 0);

		// Volume rises with speed: 100 degrees per second plays at 0.4, and 250 or more at full
		// volume.
		float speed = wheel_speed * 2f / 500f;

		if (speed > 1f)
			speed = 1f;

		NGUITools.PlaySound (spinnerSound, speed);
	}

	float getSectorCenter(int NUMBER)
	{
		// Centre angle of sector n: 7 gives 22.5 and 0 gives -22.5; the 8 and 45 match
		// WHEEL_SECTIONS and its sector width.
		return -((NUMBER + 1) % 8 - 0.5f) * 45f;
	}

	private static int sectorByCategory(int category)
	{
		// Categories 1 to 8 map to sectors 7 down to 0, and any other value falls to sector 0.
		if (category == 1) {
			return 7;
		}
		if (category == 2) {
			return 6;
		}
		if (category == 3) {
			return 5;
		}
		if (category == 4) {
			return 4;
		}
		if (category == 5) {
			return 3;
		}
		if (category == 6) {
			return 2;
		}
		if (category == 7) {
			return 1;
		}
		if (category == 8) {
			return 0;
		}
		return 0;
	}

	public void startWheelAnimation()
	{
		// wheel_started is never cleared in this class, so only the first call spins.
		if (wheel_started)
			return;

		wheel_started = true;

		setEnabled(false);
		_is_tracking_touch = false;
		signalOnAnimationStarted.Invoke();

		// Вычисляем допустимое отклонение от центра сектора
		float m = Mathf.Round(13.500001f);
		// m rounds to 14, keeping the landing point within the sector's 22.5-degree half width.
		float deviation_from_center = UnityEngine.Random.Range(-m, m);

		// На сколько градусов надо прокрутить колесо, чтобы категория выпала
		float degrees_until_category = getSectorCenter (sectorByCategory(category)) + deviation_from_center;

		// Текущее положение колеса
		float current_fortune_angle = wheelBackground.getRotation();
		float current_fortune_angle_delta = Mathf.DeltaAngle(0f, current_fortune_angle);
		if (current_fortune_angle_delta < 0f)
			current_fortune_angle_delta += 360f;

		// Обнуляем текущее положение колеса
		wheelBackground.setRotation(current_fortune_angle_delta);

		// На сколько градусов осталось прокрутить колесо
		float degrees_left = Mathf.DeltaAngle(current_fortune_angle, degrees_until_category);
		if (degrees_left < 0f)
			degrees_left += 360f;

		// Добавляем 5 полных оборотов
		float total_degrees_shift = 360f * 5f + degrees_left;
		// Both directions land on the same angle: with 100 degrees left, forward shifts by 1900
		// and backward by -2060, eleven whole turns apart; the time computed below makes 1900
		// degrees take about 7.9 seconds.
		if (_wheel_direction < 0)
			total_degrees_shift = -(360f * 5f) - (360f - degrees_left);

		// Общее время для анимации вращения
		float analyzed_time = Mathf.Abs(total_degrees_shift) * 5f / 1200f;

		// Положение, которого нужно достичь
		float degrees_wanted = current_fortune_angle + total_degrees_shift;

		// Lets Update tick the spinner as the wheel passes sectors during the spin.
		animation_running = true;

		AnimationCurve animation_curve = Easing.createSimpleCurve(2.971129f, 0);

		tween.runAction(wheelBackground, UTweenAction.Ease(animation_curve, UTweenAction.RotateTo (analyzed_time, degrees_wanted)).then(
			UTweenAction.CallFunc(onWheelStop)), 0);
	}

	private void onWheelStop()
	{
		animation_running = false;

		NGUITools.PlaySound (categorySelectSound);

		EachSecond.waitSeconds (0.8f, onWheelResult);

		// categoryIcons is indexed by category itself, so it needs an entry at that index.
		UTweenable icon = categoryIcons [category];

		tween.runAction(icon, UTweenAction.Ease(Easing.EaseInBack, UTweenAction.ScaleTo(0.25f, 1.5f))
			.then(UTweenAction.Ease(Easing.EaseOutBack, UTweenAction.ScaleTo(0.25f, 1f))), 0);
	}

	public void hideWheel()
	{
		tween.runAction(wheelBackground, 
			UTweenAction.FadeToWidget(0.5f, 0f).then(UTweenAction.CallFunc(delegate() {
			// The object is deactivated only after the background fade ends.
			gameObject.SetActive(false);
		})), 0);
		tween.runAction(spinner, UTweenAction.FadeToWidget(0.5f, 0f), 0);
	}

	void onWheelResult()
	{
		signalOnWheelEnd.Invoke();
	}

	void onWheelClick()
	{
		if (!_spinner_enabled)
			return;
		
		setEnabled(false);
		startWheelAnimation();
	}

	public void setEnabled(bool newEnabled)
	{
		_spinner_enabled = newEnabled;
		spinnerButton.isEnabled = newEnabled;
	}

	public void setClickable(bool clickable)
	{
		if (!clickable)
		{
			// An unclickable wheel shows the spinner at half alpha and also stops touch tracking
			// and the button.
			spinner.setAlphaWidget(0.5f);
		} else
		{
			spinner.setAlphaWidget(1.0f);
		}

		_is_tracking_touch = clickable;
		setEnabled(clickable);
	}
}
