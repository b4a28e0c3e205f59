using Xunit;

// Painting forms in parallel crashes libgdiplus under Mono.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
