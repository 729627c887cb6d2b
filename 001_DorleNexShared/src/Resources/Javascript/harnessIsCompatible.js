// Placeholder: the harness script harnessIsCompatible is not part of this repository.
