// Placeholder: the harness script compareVersions is not part of this repository.
