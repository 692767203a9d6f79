using Xunit;

// The tests share fixed ports (the device search's 7777/3332), the MariaDB tables and the device
// stand-in: they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
