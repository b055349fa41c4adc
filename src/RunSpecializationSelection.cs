/*
 * Singleton holding the specialization chosen for the run and notifying listeners when it changes.
 * The serialized field supplies the starting value.
 */
using System;
using UnityEngine;

public class RunSpecializationSelection : GameObjectSingleton<RunSpecializationSelection>
{
	public RunSpecialization CurrentRunSpecialization
	{
		get
		{
			return this.runSpecialization;
		}
	}

	public event Action<RunSpecialization> OnSpecializationChanged;

	public void ChangeSpecilization(RunSpecialization specialization)
	{
		// Choosing the current specialization again fires no event; null is accepted as a change.
		if (this.runSpecialization == specialization)
		{
			return;
		}
		this.runSpecialization = specialization;
		Action<RunSpecialization> onSpecializationChanged = this.OnSpecializationChanged;
		if (onSpecializationChanged == null)
		{
			return;
		}
		onSpecializationChanged(this.runSpecialization);
	}

	[SerializeField]
	private RunSpecialization runSpecialization;
}
