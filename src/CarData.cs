/*
 * Keeps four cars' bought flag and their speed, acceleration and MPG levels as PlayerPrefs ints,
 * one key per car and stat, such as MYCAR_2_SPEED. SelectCar chooses the car GetCarData reads,
 * starting at car 0; the Set methods take their own car index instead. A key never written reads
 * as 0, so levels show as 0 until ResetData has run.
 */
using UnityEngine;

public class CarData : MonoSingletonSC<CarData> {

	public class Car
	{
		public int Speed;
		public int Accel;
		public int MPG;
		public int MaxSpeed;
		public int MaxAccel;
		public int MaxMPG;
		public int Bought;
	}

	// levels a car starts with, and its top levels (at most 8)
	private int[] startLevel = { 1, 2, 3, 4 };
	private int[] maxLevel = { 5, 6, 7, 8 };

	private int current;

	public void ResetData()
	{
		for(int i = 0; i < 4; i++)
		{
			// Cars 0 and 1 start owned, while 2 and 3 must be bought; car i starts every stat at
			// level i + 1.
			PlayerPrefs.SetInt(Key(i, "BOUGHT"), i < 2 ? 1 : 0);
			PlayerPrefs.SetInt(Key(i, "SPEED"), startLevel[i]);
			PlayerPrefs.SetInt(Key(i, "ACCEL"), startLevel[i]);
			PlayerPrefs.SetInt(Key(i, "MPG"), startLevel[i]);
		}
	}

	public void SelectCar(int count)
	{
		current = count;
	}

	public Car GetCarData()
	{
		Car car = new Car();
		car.Speed = PlayerPrefs.GetInt(Key(current, "SPEED"));
		car.Accel = PlayerPrefs.GetInt(Key(current, "ACCEL"));
		car.MPG = PlayerPrefs.GetInt(Key(current, "MPG"));
		// One top level for all three stats, taken from maxLevel; e.g. car 2 tops out at 7.
		car.MaxSpeed = maxLevel[current];
		car.MaxAccel = maxLevel[current];
		car.MaxMPG = maxLevel[current];
		car.Bought = PlayerPrefs.GetInt(Key(current, "BOUGHT"));
		return car;
	}

	public void SetBuyCar(int count)
	{
		PlayerPrefs.SetInt(Key(count, "BOUGHT"), 1);
	}

	public void SetSpeed(int count)
	{
		LevelUp(count, "SPEED");
	}

	public void SetAccel(int count)
	{
		LevelUp(count, "ACCEL");
	}

	public void SetMPG(int count)
	{
		LevelUp(count, "MPG");
	}

	void LevelUp(int count, string stat)
	{
		PlayerPrefs.SetInt(Key(count, stat), PlayerPrefs.GetInt(Key(count, stat)) + 1);
	}

	string Key(int count, string stat)
	{
		return "MYCAR_" + count + "_" + stat;
	}
}
