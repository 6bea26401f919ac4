/// <summary>
/// How SoundsPlayer plays a clip on a source that may be busy: NotEnqueue plays it only if the source
/// is free (otherwise it is dropped), NotEnqueueForce stops what the source plays and plays it at
/// once, Enqueue plays it after what the source plays and has queued.
/// </summary>
public enum QueueType
{
	NotEnqueue,
	NotEnqueueForce,
	Enqueue
}
