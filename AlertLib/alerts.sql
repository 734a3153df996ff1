create table if not exists ALERT
(
	AlertId integer primary key autoincrement,
	Title text,
	Message text,
	Url text,
	AlertTime datetime,
	Priority integer,
	OtherData text,
	Status integer
);
