// Placeholder: the harness script serializeObject is not part of this repository.
