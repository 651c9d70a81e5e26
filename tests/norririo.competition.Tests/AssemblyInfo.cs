using Xunit;

// Mono now and then crashes the test host while test classes running side by side load their
// assemblies (mono_assembly_load_reference); the classes of this project run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
