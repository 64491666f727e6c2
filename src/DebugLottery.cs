/*
 * Debug panel that builds five weighted entries from input fields, shows each entry's share of the
 * total weight every frame, and on a button press asks lot_.DebugLottery to draw one. Each draw
 * result is appended to result_, so earlier results stay on screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DebugLottery : MonoBehaviour
{
	[SerializeField] ScenarioLotteryController lot_;

	[SerializeField] InputField[] suka_;
	[SerializeField] InputField[] event1_;
	[SerializeField] InputField[] event2_;
	[SerializeField] InputField[] event3_;
	[SerializeField] InputField[] event4_;

	[SerializeField] Text[] percent_;
	[SerializeField] Text result_;

	public void OnButton()
	{
		List<ScenarioLotteryController.ValueData> valueList_ = new List<ScenarioLotteryController.ValueData>();
		// Entry 0 takes its weight from a single field, while entries 1 to 4 use field0 + field1 *
		// field2; for example, 10 + 2 * 5 gives 20. int.Parse throws FormatException on empty or
		// non-numeric text, so every field must hold an integer.
		valueList_.Add(new ScenarioLotteryController.ValueData() { id = 0, weight = int.Parse(suka_[0].text) });
		valueList_.Add(new ScenarioLotteryController.ValueData() { id = 1, weight = int.Parse(event1_[0].text) + (int.Parse(event1_[1].text) *  int.Parse(event1_[2].text)) });
		valueList_.Add(new ScenarioLotteryController.ValueData() { id = 2, weight = int.Parse(event2_[0].text) + (int.Parse(event2_[1].text) * int.Parse(event2_[2].text)) });
		valueList_.Add(new ScenarioLotteryController.ValueData() { id = 3, weight = int.Parse(event3_[0].text) + (int.Parse(event3_[1].text) * int.Parse(event3_[2].text)) });
		valueList_.Add(new ScenarioLotteryController.ValueData() { id = 4, weight = int.Parse(event4_[0].text) + (int.Parse(event4_[1].text) * int.Parse(event4_[2].text)) });

		var result = lot_.DebugLottery(valueList_);
		result_.text += " " + result;
	}

	void Update()
	{
		List<ScenarioLotteryController.ValueData> valueList_ = new List<ScenarioLotteryController.ValueData>();
		valueList_.Add(new ScenarioLotteryController.ValueData() { id = 0, weight = int.Parse(suka_[0].text) });
		valueList_.Add(new ScenarioLotteryController.ValueData() { id = 1, weight = int.Parse(event1_[0].text) + (int.Parse(event1_[1].text) * int.Parse(event1_[2].text)) });
		valueList_.Add(new ScenarioLotteryController.ValueData() { id = 2, weight = int.Parse(event2_[0].text) + (int.Parse(event2_[1].text) * int.Parse(event2_[2].text)) });
		valueList_.Add(new ScenarioLotteryController.ValueData() { id = 3, weight = int.Parse(event3_[0].text) + (int.Parse(event3_[1].text) * int.Parse(event3_[2].text)) });
		valueList_.Add(new ScenarioLotteryController.ValueData() { id = 4, weight = int.Parse(event4_[0].text) + (int.Parse(event4_[1].text) * int.Parse(event4_[2].text)) });

		var totalWeight = 0;
		foreach (var param in valueList_)
		{
			totalWeight += param.weight;
		}

		foreach (var param in valueList_)
		{
			// The share is rounded up to one decimal place: a weight of 1 out of 3 gives 333.33,
			// Ceil makes it 334, and dividing by 10 shows 33.4. percent_ is indexed by id, so it
			// needs at least five entries.
			percent_[param.id].text = (Mathf.Ceil((float)param.weight / (float)totalWeight * 1000) / 10).ToString();
		}
	}
}
